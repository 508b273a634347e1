// The steps of SetupScript's start-up account flow; startupMode is where a fresh SetupScript begins.
public enum SetupMode { startupMode, startGettingAccountData, waitingForAccountData, doneGettingAccountData, startRegistering, waitingForRegistering, startSyncBankroll, waitingSyncBankroll, doneSyncBankroll, promptNoConnection }
