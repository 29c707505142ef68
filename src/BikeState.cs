/// <summary>
/// Lists the four motion states a bike can be in, one of them a crash.
/// </summary>
public enum BikeState
{
    ACCELERATING,
    BRAKING,
    IDLE,
	CRASHED

}
