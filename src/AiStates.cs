/// <summary>
/// The state CharacterAiStateManager shows for its current AI state object.
/// </summary>
public enum AiStates
{
    attack,
    charge,
    chase,
    defend,
    ponder,
    retreat,
}
