/// <summary>
/// The clock of the challenge mode.
/// </summary>
public class ChallengeHandler : ClockHandler
{
}
