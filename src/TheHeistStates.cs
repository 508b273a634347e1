// The Heist pick-a-safe bonus sub-states (TheHeistSlotGame.m_eSubGameState).

public enum TheHeistStates { INITIAL_STATE, FADING_IN_PICKEM, PICK_SAFE, REVEALING_PRIZES, FADING_OUT_PICKEM }
