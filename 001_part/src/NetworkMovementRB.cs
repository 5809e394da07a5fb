public class NetworkMovementRB : NetworkMovement
{
}
