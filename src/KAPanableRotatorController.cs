/// <summary>
/// Enables the sibling DORVEZAPanableRotator only while KAGameStateManager counts its configured
/// state as active.
/// </summary>
public class KAPanableRotatorController : KAComponentController<DORVEZAPanableRotator> {}
