/// <summary>
/// Characters, one per PeepOffset row of the face atlas.
/// </summary>
public enum PEEPS
{
    PEEP0, PEEP1, PEEP2, PEEP3, PEEP4, PEEP5, PEEP6
}
