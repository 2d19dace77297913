/// <summary>
/// Face expressions. Each value is the first of two face-atlas columns: the face itself, and the
/// one after it for a blink (top face) or an open mouth (bottom face).
/// </summary>
public enum EXPRESSION
{
    IDLE = 0,
    PICKUP = 2,
    DAMAGE = 4,
    SPEED = 6
}
