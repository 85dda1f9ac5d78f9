using System;
using Microsoft.Win32;

namespace EvreRex
{
	/// <summary>
	/// This Class is used to mantain the validity of trial keys.
	/// </summary>
	internal class TrialKeyValidator
	{	
		/// <summary>
		/// KeyName is the key used to identify the module key in the module registry key.
		/// </summary>
		string m_KeyName="";
		
		public TrialKeyValidator(string KeyName)
		{
			m_KeyName = KeyName;
		}
		
		/// <summary>
		/// This method identify if a key is valid.
		/// </summary>
		public bool IsKeyValid(out int nDaysRemaining)
		{
			// Early returns leave 0 days.
			nDaysRemaining = 0;
			
			//Step 1): Read encrypted key from registry
			string sEncryptedKey = ReadKeyFromRegistry();
			
			//Step 2): Check if key exists
			if ((sEncryptedKey==null) || (string.Empty.Equals(sEncryptedKey)))
			{
				// With no stored value, today is written and a full 30 days are reported.
				SetDateInDateInstance();
				nDaysRemaining = 30;
				return true;
			}
			
			//Step 3): Rebuilding the DateTime instance from encrypted date.
			DateTime instanceDate = DecodingDate(sEncryptedKey);
			
			//Step 4): identify if instance is isInvalid
			DateTime isInvalid = DateTime.MaxValue;
			// DecodingDate returns DateTime.MaxValue when decryption throws, so that value marks
			// an unreadable key.
			if (isInvalid.Equals(instanceDate))
				return false;
			
			//instanceData is 30 days ago.
			DateTime expiringDate = instanceDate.AddDays(30);
			// Example: a date stored 10 days ago leaves 20 days; on the last valid day this is 0.
			TimeSpan remainingTimeSpan = expiringDate - DateTime.Today;
			nDaysRemaining = remainingTimeSpan.Days;
			
			//Step5): I must identify if the reference date is between instance date and instance date + 30
			DateTime currDate = DateTime.Today;
			// Valid from the stored day through the 30th day after it, both inclusive. A stored
			// date later than today is rejected.
			if(currDate.CompareTo(instanceDate)>=0)
				return DateTime.Today.CompareTo(expiringDate)<=0;
			
			//if the current date is out of the trial-key boundaries, I did something wrong.
			return false;
		}
		
		private void SetDateInDateInstance()
		{
			string encryptedCurrDate = EncodingDate(DateTime.Today);
			WriteKeyInRegistry(encryptedCurrDate);
		}
		
		#region Manage Registry Key
		
		/// <summary>
		/// Writes the encrypted key as a value under HKEY_CURRENT_USER\Software\Bee.
		/// </summary>
		private void WriteKeyInRegistry(string encryptedKey)
		{
			//HKEY_CURRENT_USER\Software.
			RegistryKey beeSubKey = Registry.CurrentUser.OpenSubKey("Software", true);
			
			//create Bee subkey
			beeSubKey.CreateSubKey("Bee");
			
			//open "HKEY_CURRENT_USER\Software\Bee" subkey
			RegistryKey moduleSubKey = beeSubKey.OpenSubKey("Bee", true);
			
			//define keyName as moduleName+TrialKey
			string keyName = m_KeyName+"TrialKey";
			
			//create "KeyName" subkey under "HKEY_CURRENT_USER\Software"
			beeSubKey.CreateSubKey(keyName);
			
			moduleSubKey.SetValue(keyName, encryptedKey);
			
			//free resources
			moduleSubKey.Close();
			beeSubKey.Close();
		}
		
		/// <summary>
		/// Must read encrypted
		/// </summary>
		string ReadKeyFromRegistry()
		{
			RegistryKey softwareSubKey = Registry.CurrentUser.OpenSubKey(@"Software\Bee\TouchList\TrialKey");
			if (softwareSubKey == null)
				return null;
			
			string keyName = m_KeyName+"TrialKey";
			
			// reads the encrypted date from model of data.
			string sEncryptedTime = (string) softwareSubKey.GetValue(keyName);
			
			softwareSubKey.Close();
			
			return sEncryptedTime;
		}
		#endregion
		
		#region Encryption/Decryption Section
		
		internal DateTime DecodingDate(string sData)
		{
			//Step1 : Decrypt date
			DateTime decodedDate = DateTime.MaxValue;
			
			try
			{
				// Any failure here leaves decodedDate at DateTime.MaxValue.
				decodedDate = RijndaelSimple.RijndaelDecrypt(sData);
			}
			catch(Exception ex)
			{
			}
			return decodedDate;
		}
		
		internal string EncodingDate(DateTime currTime)
		{
			return RijndaelSimple.RijndaelEncrypt(currTime);
		}
		#endregion
	}
}
