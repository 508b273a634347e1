// The slot engine's enums, shared by FiveReelSlotGame, its games, the reels and the renderers.

public enum SlotTypes { OBDEREL_CLASSIC_5X3, UNITY_5X4 }

public enum ReelSpinDirections { FORWARDS, BACKWARDS }

// a payline win: the classic game names it SYMBOL_COMBO, The Heist and WinningLineInfo NORMAL_PAYLINE
public enum WinningLineTypes { NORMAL_PAYLINE, SYMBOL_COMBO = NORMAL_PAYLINE, SCATTERED, SPECIFIC_SYMBOLS }

public enum ReelStates { STOPPED, WAITING_TO_START_SPIN, WINDING_UP, SPINNING, BOUNCING, SHIFTING }

// a reel that is not drawn at all: NO_FADE is the faded-out, invisible reel
public enum ReelFadeStates { VISIBLE, INVISIBLE, NO_FADE = INVISIBLE, FADE_IN, FADE_OUT }

public enum SymbolAnimStates { STOPPED, ANIMATING, INVISIBLE }

public enum SymbolStates { IDLE }

public enum GameStates { PLACING_BETS, SHOWING_PAYOUTS, SHOWING_BONUS_TRIGGERED, SHOWING_FREE_SPINS_TRIGGERED }

public enum RenderStates { SHOWING_REELS, SHOWING_BONUS, SHOWING_PAYCHARTS }

public enum SlotActions { PLAY_REPEAT_BET, SHOW_PAYCHART, SHOW_NEXT_PAYCHART, SHOW_PREVIOUS_PAYCHART, CLOSE_PAYCHARTS }

public enum SoundTypes { INTRO, LEVER_PULL, REEL_STOP }

public enum SlotMachineDenominations { PENNY, TWO_CENTS, NICKEL, DIME, QUARTER, HALF_DOLLAR, DOLLAR, TWO_DOLLARS, FIVE_DOLLARS, TEN_DOLLARS, TWENTY_FIVE_DOLLARS }

public enum CreditCounterLoopTypes { GENERIC_DING, NORMAL, SMALL_JACKPOT, LARGE_JACKPOT }

public enum SlotCreditCounterStates { IDLE, LOOPING, PLAYING_STINGER }

public enum BonusRoundTasks { BONUS, FREE_SPINS }

public enum SlotEventTypes { INSERT_MONEY, SPIN_STARTED, WINNING_SPIN, PAYOUT, READY_FOR_NEW_SPIN, SHOW_PAYCHARTS, CLOSE_PAYCHARTS, CASH_OUT }
