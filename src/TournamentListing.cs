/*
 * Holds one tournament's details in public fields, with no behaviour of its own.
 */
using UnityEngine;

public class TournamentListing
{
	public ulong tournamentId;
	public string game;
	public string code;
	public string androidPackage;
	public string iosId;
	public int spins;
	public int entryFee;
	public int entries;
	public int timeRemaining;
	public bool entered;
}
