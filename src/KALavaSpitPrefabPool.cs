/// <summary>
/// Gives lava spit prefabs a pool component type of their own, adding no behaviour to the base.
/// </summary>
public class KALavaSpitPrefabPool : PrefabPoolComponent
{
}
