using UnityEngine;

public class ObfuscateIAPName 
{

	/// <summary>
	/// Create a hash of a string natively on the client side.
	/// 
	/// This uses dbj2 hash, designed for strings. 
	/// </summary>
	/// <param name="text">String to hash</param>
	/// <returns>Hash of the string</returns>
	public static string CreateHashString(string text)
	{
		ulong hash = 5381;
		int index = 0;

		// Ulong arithmetic wraps on overflow, so long strings still yield 64 bits.
		while(index < text.Length)
		{
			ulong c = text[index++];
			hash = ((hash << 5) + hash) + c; // hash * 33 + c			
		}

		// For example, "A" gives 5381 * 33 + 65 = 177638, which is written as 000000000002B5E6.
		return hash.ToString("X16");		// capital x's for capital hexidimicle, 16 places to make 16 hex's
											// 64 bit for 64 bit length
	}


}
