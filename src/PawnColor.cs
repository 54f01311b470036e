/// <summary>
/// The seat colours, whose values 0 to 3 follow this order rather than the seat order.
/// </summary>
public enum PawnColor
{
    RED,
    BLUE,
    YELLOW,
    GREEN
}
