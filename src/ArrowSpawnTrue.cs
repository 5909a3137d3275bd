/// <summary>
/// Declares no members; everything it has is inherited from SimpleSingleton&lt;ArrowSpawnTrue&gt;.
/// </summary>
public class ArrowSpawnTrue : SimpleSingleton<ArrowSpawnTrue>
{

}
