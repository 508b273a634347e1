/// <summary>
/// Stores one row index per reel for five reels; for example, new PaylineShape(1,1,1,1,1) makes
/// GetRowForReel return 1 for reels 0 to 4.
/// </summary>
public class PaylineShape 
{
	public int[]	paylineIndexes;
	
	public	PaylineShape(int reel1, int reel2, int reel3, int reel4, int reel5)
	{
		paylineIndexes = new int[5];
		paylineIndexes[0] = reel1;
		paylineIndexes[1] = reel2;
		paylineIndexes[2] = reel3;
		paylineIndexes[3] = reel4;
		paylineIndexes[4] = reel5;
	}
	
	public int	GetRowForReel(int reel)
	{
		return paylineIndexes[reel];
	}
}
