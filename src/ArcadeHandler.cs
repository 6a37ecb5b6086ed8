/// <summary>
/// The clock of the arcade mode.
/// </summary>
public class ArcadeHandler : ClockHandler
{
}
