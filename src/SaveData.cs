using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class SaveData : MonoBehaviour
{
	// Definitions
	const string StateCypher = null;
	const string StringCypher = null;
	const string SerializationCypher = null;

	const string TamperCypher = "TAMPER_CYPHER_PLACEHOLDER";

	const string mfSaveFile = "runData1.dat";
	const string mfSaveFileTmp = "runData2.dat";

	const char MFColumnDelimiter = '|';
	const char MFLineDelimiter = '\n';
	const byte MFVersion = 1;
	const byte MFHeaderSize = 7;

	// Flags
	static bool mHasLoaded = false;
	public static bool mTamperDetected = false;

	void Awake()
	{
		UniState.loggingLevel = UniState.LoggingLevel.WARNINGS;
		Load();
	}

	void OnApplicationQuit()
	{
		Debug.Log("SaveData: Quit");
		Save();
	}

	void OnApplicationPause(bool paused)
	{
		if(paused)
		{	
			Debug.Log("SaveData: Entered background");
			// The game saves on entering the background, because the process may end there without
			// OnApplicationQuit being called.
			Save();
		}
	}
	
	// Does this key exist.
	public static bool HasKey(string _key)
	{
		return UniState.HasState(_key);
	}

	// Delete! Destroy all stats and files extant
	public static void Delete()
	{
		Debug.Log("SaveData: Deleting");
		
		UniState.Flush();
		File.Delete(UniState.GetDevicePath(mfSaveFile));
		// This rewrites the save from the flushed state, provided Load has already run.
		Save();
	}
	
	// Logs all data.
	public static void LogAll()
	{
		Dictionary<string, System.Object> Data = UniState.DumpStates();
		if(Data == null)
		{
			return;
		}
		
		// List all data
		foreach(string key in Data.Keys)
		{
			Debug.Log("  SaveData: '" + key + "' : '" + Data[key] + "'");
		}
	}
	
	// Forces a save to file
	public static void Save()
	{
		// save the state
		Debug.Log("SaveData: MF save state");
		// Validate it has loaded
		if(mHasLoaded == false)
		{
			Debug.Log("SaveData: Cannot save as have not yet attempted to load.");
			return;
		}
		
		// List all data
		Dictionary<string, System.Object> Data = UniState.DumpStates();
		if(Data != null)
		{
			string xml = string.Empty;
			foreach(string key in Data.Keys)
			{
				string line = key + MFColumnDelimiter + Data[key] + MFLineDelimiter;
				xml += line;
			}
			
			string tmppath = UniState.GetDevicePath(mfSaveFileTmp);
			// The second file is written first and read back. Only a copy that decrypts cleanly
			// replaces the main file, so a failed write never overwrites the last good save, and
			// the second file is what Load falls back to.
			MFSaveEncrypted(tmppath, xml);
			
			// Attempt to Load it
			bool tampered = false;
			string res = MFLoadEncrypted(tmppath, out tampered);
			if(tampered == false && res != null)
			{
				// Success! Copy it to the real save location
				string loadPath = UniState.GetDevicePath(mfSaveFile);
				File.Copy(tmppath, loadPath, true);
			}
		}
	}
	
	// Forces a load from file
	public static void Load()
	{
		// This is set before anything else so that Save is allowed from here on. Save refuses to
		// run earlier, so it cannot overwrite a save file with state that was never loaded.
		mHasLoaded = true;
		
		Debug.Log("SaveData: MF load state");
		// Load from the save file
		string loadPath = UniState.GetDevicePath(mfSaveFile);
		mTamperDetected = false;
		// A missing main file returns null without setting the flag. The backup is only tried when
		// the main file exists but fails its checks.
		string xml = MFLoadEncrypted(loadPath, out mTamperDetected);
		
		// Backup if that main one is corrupt.
		if(mTamperDetected == true)
		{
			mTamperDetected = false;
			string backupPath = UniState.GetDevicePath(mfSaveFileTmp);
			xml = MFLoadEncrypted(backupPath, out mTamperDetected);
		
			// Both bad.. abort!
			if(mTamperDetected == true)
			{
				// Both copies failed, so both are removed and mTamperDetected stays true. The
				// state starts empty.
				if (File.Exists (loadPath)) {
					File.Delete (loadPath);
				}
				if (File.Exists (backupPath)) {
					File.Delete (backupPath);
				}
				return;
			}
		}
		
		// Deserialize Save data first
		if(xml != null && xml.Length > 0)
		{
			string[] columns;
			
			// Extract each line into string pieces.
			string[] strings = xml.Split(MFLineDelimiter);
			if(strings != null && strings.Length > 0)
			{
				// Iterate through lines and extract the column info.
				foreach(string str in strings)
				{
					// Cut it into the column data
					columns = str.Split(new char[] { MFColumnDelimiter }, 2);
					// Splitting into at most two pieces lets a value contain '|' but not a key. A
					// value containing a newline is broken across lines by Save.
					if(columns.Length != 2)
					{
						continue;
					}

					int value;
					// Any value that parses as an int comes back as an int, so a string such as
					// "42" stored with SetString is restored with SetInt.
					if(int.TryParse(columns[1], out value))
					{
						SetInt (columns[0], value);
					} else
					{
						SetString (columns[0], columns[1]);
					}
				}
			}
		}	
	}
	
	
	/// <summary> Simple Random Number Generator for use with encryption/decryption based on a seed. </summary>
	static void MFSRandom(byte b)
	{
		MFSeed = b;
	}
	
	// Once seeded, produces a random number thereafter on each call.
	static byte MFRandom()
	{
		// This swaps the two nibbles, then mixes in fixed constants. The sequence depends only on
		// the seed, so decryption can replay it from the header.
		MFSeed = (byte)( (MFSeed << 4) | (MFSeed >> 4) );
		MFSeed ^= (byte)170;
		MFSeed += (byte)17;
		MFSeed ^= (byte)150;
		MFSeed += (byte)114;
		return MFSeed;
	}
	
	static byte MFSeed = (byte)66;
	
	static byte[] MFEncrypt(byte[] input)
	{
		// Prepare encrypted array memory
		byte[] encrypted = new byte[input.Length + MFHeaderSize];
		// Construct the header that describes file:
		
		// Version
		encrypted[0] = MFVersion;
		// Seed
		encrypted[1] = MFSeed;
		// Length
		uint len = (uint)input.Length;
		// Header layout: [0] version, [1] seed, [2] checksum, [3..6] plaintext byte length,
		// little-endian. For example, 150 UTF-16 characters are 300 bytes, giving 0x2C, 0x01,
		// 0x00, 0x00. The seed is whatever MFSeed was left at by the previous call.
		encrypted[3] = (byte)(len & 0x000000FF);
		encrypted[4] = (byte)((len & 0x0000FF00) >> 8);
		encrypted[5] = (byte)((len & 0X00FF0000) >> 16);
		encrypted[6] = (byte)((len & 0XFF000000) >> 24);
		
		// Initialize the reader
		MFSRandom(encrypted[1]);
		
		// Scramble the content
		byte sum = (byte)0;
		// The checksum is the plaintext byte sum modulo 256. For example, bytes 200 and 100 give
		// 44.
		for(int i=0; i<input.Length; i++)
		{
			// Get the byte that is being modified.
			byte pb = input[i];
			// Sum it up first
			sum = (byte)(sum+pb);
			// Attenuate it
			pb = (byte)(pb ^ MFRandom());
			
			// Store it.
			encrypted[i+MFHeaderSize] = (byte)pb;
		}
		
		// Store the sum
		encrypted[2] = sum;
		
		// Returns the good content.
		return encrypted;
	}
	
	// Decrypt and return it, tamper flag is set if it detected, null is returned if tampered.
	static byte[] MFDecrypt(byte[] input, out bool tampered)
	{
		tampered = false;
		// Validate input is long enough else fail it.
		if(input.Length < MFHeaderSize)
		{
			tampered = true;
			return null;
		}
		
		// Compute the length of the decrypted data
		uint len = (uint)(input.Length - MFHeaderSize);
		// Allocate the data block
		byte[] decrypt = new byte[len];
		
		// Read the Header
		byte version = input[0];
		byte seed = input[1];
		byte sum = input[2];
		
		// Length
		uint inputlen = (uint)input[3];
		// This rebuilds the length written by MFEncrypt. Any mismatch with the actual body size
		// counts as tampering.
		inputlen += ((uint)input[4] << 8);
		inputlen += ((uint)input[5] << 16);
		inputlen += ((uint)input[6] << 24);
		
		// Validate the lengths vs actual - it's tampered if
		if(inputlen != len)
		{
			tampered = true;
			return null;
		}
		
		// Initialize the reader
		MFSRandom (seed);
		
		// Unscramble - store sum at the same time
		byte validationSum = (byte)0;
		// Starting again from the stored seed yields the same bytes, and XOR with the same byte
		// restores the plaintext.
		for(int i=MFHeaderSize; i<input.Length; i++)
		{
			// Get the byte to modify
			byte pb = input[i];
			// Attenuate it
			pb = (byte)(pb ^ MFRandom());
			
			// Sum it up
			validationSum = (byte)(validationSum + pb);
			// Store it.
			decrypt[i-MFHeaderSize] = (byte)pb;
		}
		
		// Compare it!
		if(sum != validationSum)
		{
			tampered = true;
			return null;
		}
		
		// Returns the good content.
		return decrypt;
	}
	
	// Encrypts the string passed in and saves it to the file.
	static bool MFSaveEncrypted(string filepath, string inputData)
	{
		Debug.Log("MFCrypt: Saving: " + filepath);
		
		// Save it to the file
		try
		{
			// Convert the text to UTF-16 bytes.
			byte[] raw = Encoding.Unicode.GetBytes(inputData);
			
			// Encrypt the data
			byte[] cyphertext = MFEncrypt(raw);
		
			// Save it
			File.WriteAllBytes(filepath, cyphertext);
		
			return true;
		} catch(System.Exception e)
		{
			Debug.Log("MFCrypt: ERROR: " + e.ToString());
			return false;
		}
	}
	
	// Load the file MF format and decrypt it, tamperFlag to true if tampered.
	static string MFLoadEncrypted(string filepath, out bool tamperFlag)
	{
		Debug.Log("MFCrypt: Loading: " + filepath);
		
		// Load the file - convert to string - decrypt it.
		tamperFlag = false;
	
		try
		{
			// Check if I exist first.
			if(File.Exists(filepath) == false)
			{
				Debug.Log("MFCrypt: File does not exist.");
				return null;
			}
		
			// Read the binary data.
			byte[] cyphertext = File.ReadAllBytes(filepath);
			if(cyphertext == null || cyphertext.Length == 0)
			{
				// Nothing in the file, treated as tampered
				tamperFlag = true;
				// An empty file returns string.Empty with the flag set, so callers that check the
				// flag treat it as tampered.
				return string.Empty;
			}
			
			// Decrypt it.
			byte[] unencrypted = MFDecrypt(cyphertext, out tamperFlag);
			
			// Validate it wasn't tampered!
			if(tamperFlag == false && unencrypted != null)
			{
				// Convert the data into string format
				string text = Encoding.Unicode.GetString(unencrypted);
				// Return the string.
				return text;
			}
			
			Debug.Log("MFCrypt: TAMPER DETECTED");
			return null;
		} catch(System.Exception e)
		{
			Debug.Log("MFCrypt: ERROR: " + e.ToString());
			return null;
		}
	}
	
	public static void SetString(string key, string value)
	{
		if(!UniState.HasState(key))
		{
			UniState.AddState(key, value);
		} else
		{
			UniState.UpdateState(key, value);
		}
	}
	
	public static string GetString(string key)
	{
		if(!UniState.HasState(key))
		{
			// Not Found, return empty string for that..
			return string.Empty;
		}
		
		return UniState.GetStateAsString(key);
	}
	
	// For when it's an int..
	public static void SetInt(string key, int intValue)
	{
		if(!UniState.HasState(key))
		{
			UniState.AddState(key, intValue);
		} else
		{
			UniState.UpdateState(key, intValue);
		}
	}
	
	public static int GetInt(string key)
	{
		if(!UniState.HasState(key))
		{
			// Not Found, return zero for that..
			
			return 0;
		}
		return UniState.GetStateAsInt(key);
	}
	
	public static void SetFloat(string key, float floatValue)
	{
		SetString(key, floatValue.ToString());
	}
	
	public static float GetFloat(string key)
	{
		float output = 0f;
		if(HasKey(key))
		{
			string stringFloat = GetString(key);
			// This uses the current culture, like SetFloat's ToString. Stored text that is not a
			// number throws.
			output = (float)System.Double.Parse(stringFloat);
		}
		
		return output;
	}
	
	public static bool SaveEncryptedFile(string fileName, string contents, string tamperEntry)
	{
		string savePath = UniState.GetDevicePath(fileName);
		
		return MFSaveEncrypted(savePath, contents);
	}
	
	public static string LoadEncryptedFile(string fileName, string tamperEntry)
	{
		string filepath = UniState.GetDevicePath(fileName);
		bool fail = false;
		
		string contents = MFLoadEncrypted(filepath, out fail);
		
		if(fail == false)
		{
			return contents;
		}
		
		// Error! Delete the file and return null!
		if(File.Exists(filepath))
		{
			// Only a file that exists but fails its checks is deleted. A missing file returns null
			// and nothing is deleted.
			File.Delete(filepath);
		}
		
		return null;
	}
}
