/// <summary>
/// Two movement choices, MoveAlone and MoveFollowPlayer.
/// </summary>
public enum MoveType {
	MoveAlone,
	MoveFollowPlayer
}
