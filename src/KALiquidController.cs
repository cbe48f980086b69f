/// <summary>
/// Enables the sibling CHLiquid only while KAGameStateManager counts its configured state as
/// active.
/// </summary>
public class KALiquidController : KAComponentController<CHLiquid> {}
