/// <summary>
/// Google Play client connection stages, from unconfigured through connecting to connected.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}
