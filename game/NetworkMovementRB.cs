/// <summary>
/// Declares no members beyond those it inherits from NetworkMovement.
/// </summary>
public class NetworkMovementRB : NetworkMovement
{
}
