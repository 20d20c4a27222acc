using System.Security.Cryptography;
using System.IO;
using UnityEngine;

public class Encryption
{
    /// <summary>
    /// Shared by Enc and Dec; changing it would make existing .enc files undecryptable.
    /// </summary>
    static readonly byte[] SALT = new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

	public static void EncryptFolder(string srcPath, string destPath = "",  string password = "PASSWORD_PLACEHOLDER")
	{
		if(destPath == string.Empty)
		{
			destPath = srcPath + ".enc";
		}
		
		// The intermediate zip sits beside the source and is deleted only after the cipher has
		// been written.
		ZipFolder(srcPath, srcPath + ".zip");
		
        WWW _www = new WWW("file:///" + srcPath + ".zip");
		while(!_www.isDone){}

		byte[] _cipher = Enc(_www.bytes, password);
		FileStream _fileZip = new FileStream(destPath, FileMode.Create, FileAccess.Write);
		_fileZip.Write (_cipher, 0, _cipher.Length);
		_fileZip.Close();

		File.Delete(srcPath + ".zip");
	}

    public static void EncryptFile(string srcPath, string destPath = "", string password = "PASSWORD_PLACEHOLDER")
    {
        if (destPath == string.Empty)
        {
            destPath = srcPath + ".enc";
        }

        ZipFile(srcPath, srcPath + ".zip");

        WWW _www = new WWW("file:///" + srcPath + ".zip");
        while (!_www.isDone) { }

        byte[] _cipher = Enc(_www.bytes, password);

		Debug.Log ("ENCRYPT FILE: " + destPath);
		
        FileStream _fileZip = new FileStream(destPath, FileMode.Create, FileAccess.Write);
        _fileZip.Write(_cipher, 0, _cipher.Length);
        _fileZip.Close();
		
        File.Delete(srcPath + ".zip");
    }
	
	/// <summary>
	/// Returns the error code reported by UnZip. An empty destPath falls back to srcPath as the
	/// unzip target.
	/// </summary>
	public static int Decrypt(ref int progress, string srcPath, string destPath = "", string password = "PASSWORD_PLACEHOLDER", bool replace = true)
	{
		if(destPath == string.Empty)
		{
			destPath = srcPath;
		}
		
		WWW _www = new WWW("file:///" + srcPath);
		while(!_www.isDone){}

		byte[] _plain = Dec(_www.bytes, password);

		Debug.Log ("DECRYPT FILE: " + srcPath);

		FileStream _fileZip = new FileStream(Application.persistentDataPath+"/temp.zip", FileMode.Create, FileAccess.Write);
		_fileZip.Write (_plain, 0, _plain.Length);
		_fileZip.Close();
		
		// With replace set, an existing destination folder and everything in it is removed before
		// unzipping, so nothing from an earlier extraction is mixed in.
		if(replace)
		{
			if (Directory.Exists(destPath))
			{			
				DirectoryInfo _di = new DirectoryInfo(destPath);
				_di.Delete(true);
			}
		}

		int _zipCode = UnZip(Application.persistentDataPath+"/temp.zip", destPath);
		File.Delete(Application.persistentDataPath+"/temp.zip");
		
		return _zipCode;
	}
	
	public static void ZipFolder(string srcPath, string destPath = "")
	{
		if(destPath == string.Empty)
		{
			destPath = srcPath + ".zip";
		}
		
		lzip.compressDir(srcPath, 9, destPath, false);
        Debug.Log("Zip from " + srcPath + "  to " + destPath + " completed");
	}

    public static void ZipFile(string srcPath, string destPath)
    {
        if (destPath == string.Empty)
        {
            destPath = srcPath + ".zip";
        }

        int _code = lzip.compress_File(9, destPath, srcPath, false, string.Empty, string.Empty);

        Debug.Log("Zip from " + srcPath + " to " + destPath + " completed   " + _code);
    }

    public static int UnZip(string srcPath, string destPath)
    {
		if(destPath == string.Empty)
		{
			destPath = srcPath;
		}
		
		// lzip fills _err through ref, and it is returned to the caller as is.
		int _err = 0;
		Debug.Log (srcPath + " :: " + destPath);
		lzip.decompress_File(srcPath, destPath, ref _err);
		Debug.Log("UnZip to " + destPath + " completed");
		return _err;
	}
	
	public static int UnZipSingle(string srcPath, string specificFile, string destPath)
	{
		int _zipCode = 0;
		
		_zipCode = lzip.extract_entry(srcPath, specificFile, destPath);
		
		return _zipCode;
	}

    static byte[] Enc(byte[] plain, string password)
    {
        Rijndael rijndael = Rijndael.Create();
        // Rfc2898DeriveBytes yields one continuing byte stream, so the first 32 bytes become the
        // 256-bit key and the next 16 the IV; Dec must draw them in the same order to match.
        Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, SALT);
        rijndael.Key = pdb.GetBytes(32);
        rijndael.IV = pdb.GetBytes(16);
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(plain, 0, plain.Length);
        // Closing the CryptoStream flushes the final padded block into ms; reading ms before this
        // would lose it.
        cs.Close();
        return ms.ToArray();
    }

    static byte[] Dec(byte[] cipher, string password)
    {
        Rijndael rijndael = Rijndael.Create();
        Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, SALT);
        rijndael.Key = pdb.GetBytes(32);
        rijndael.IV = pdb.GetBytes(16);
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(cipher, 0, cipher.Length);
        cs.Close();
        return ms.ToArray();
    }
}
