/// <summary>The phase of the older typing tutorial: choosing a level, or playing one.</summary>
public enum GameState
{
    Init,
    Playing
}
