/*
 * Static helpers that produce an MD5 hex digest of a string's UTF-8 bytes, a random mixed-case
 * letter string drawn from a cryptographic generator, and English ordinal suffixes for integers.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class Util {
	
	public Util ()
	{
	}
	
	public static string Md5Sum(string strToEncrypt)
	{
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
 
        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
 
        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;
 
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, for example 0x0A gives "a", padded to
            // "0a"; 16 bytes make 32 characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
 
        return hashString.PadLeft(32, '0');
    }  

	public static string buildRandomString(int size)
	{
		string random = string.Empty;
		RandomNumberGenerator rnd = new RNGCryptoServiceProvider ();
		for (int i = 0 ; i < size ; i++)
		{
			// With u in [0, 1), 26 * u + 65 floors to 65..90, an uppercase letter; adding 32 on a
			// coin flip gives the matching lowercase letter.
			int rndInt = System.Convert.ToInt32(System.Math.Floor(26 * NextDouble (rnd) + 65));
			if (NextDouble (rnd) > 0.5)
				rndInt += 32;
			char c = System.Convert.ToChar (rndInt);
			random += c;
		}
		return random;
	}
	
	private static double NextDouble(RandomNumberGenerator rnd)
	{
		byte[] buffer = new byte[8];
		rnd.GetBytes (buffer);
		// Keeps the top 53 bits and divides by 2^53, giving a value in [0, 1) at full double
		// precision.
		return (BitConverter.ToUInt64 (buffer, 0) >> 11) / (double)(1UL << 53);
	}
	
	public static string getOrdinal(int n)
	{
		string final = n.ToString();
		int ones = n % 10;
		
		// Numbers ending in 11 through 19 always take "th", so 112 gives "112th" while 21 gives
		// "21st".
		if (n % 100 > 10 && n % 100 < 20) return final + "th";
		if (ones == 1) return final + "st";
		if (ones == 2) return final + "nd";
		if (ones == 3) return final + "rd";
		 
		return final + "th";
	}
	
}
