// Stand-in for Corgi Engine: the player's state, which tells of each change of StateCharacter.
public class CharacterBehaviorState {

	public delegate void OnStateCharacterChanged (StateCharacter newState, StateCharacter oldState);
	public static event OnStateCharacterChanged EventStateCharacterChanged;

	public bool IsImmortal;

	public int PowerUp;

	StateCharacter _state = StateCharacter.StateFirst;

	public StateCharacter State {
		get { return _state; }
		set {
			if (_state == value) {
				return;
			}
			var oldState = _state;
			_state = value;
			if (EventStateCharacterChanged != null) {
				EventStateCharacterChanged (value, oldState);
			}
		}
	}
}
