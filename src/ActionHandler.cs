/// <summary>
/// The clock of the action mode.
/// </summary>
public class ActionHandler : ClockHandler
{
}
