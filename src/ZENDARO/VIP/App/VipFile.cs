
/*
 * Holds one file's name and path, fixed at construction, plus selection, analysis and load flags
 * that start false and change only through their setters.
 */
namespace ZENDARO.VIP.App
{
	/// <summary>
	/// A vip file information container
	/// </summary>
	public class VipFile : IVipFile
	{

		/// <summary>
		/// Both strings are stored as given, without checks for null, emptiness or an existing
		/// file.
		/// </summary>
		public VipFile( string strName, string strPath )
		{
			_myName = strName;
			_myPath = strPath;
			_mySelection = false;
			_isAnalyzed = false;
			_isLoaded = false;
		}


		// Private members
		private readonly string _myName;
		private readonly string _myPath;
		private bool _mySelection;
		private bool _isAnalyzed;
		private bool _isLoaded;
		#region IVipFile Member

		/// <summary>
		/// FileName
		/// </summary>
		public string Name
		{
			get { return _myName; }
		}

		/// <summary>
		/// FilePath
		/// </summary>
		public string Path
		{
			get
			{
				return _myPath;
			}
		}

		public bool Selection
		{
			get
			{
				return _mySelection;
			}
			set
			{
				_mySelection = value;
			}
		}
		#endregion

		#region IVipFile Member

		public bool IsAnalyzed
		{
			get
			{
				return _isAnalyzed;
			}
			// The flags are independent, so any can be set in any order.
			set
			{
				_isAnalyzed = value;
			}
		}

		public bool IsLoaded
		{
			get
			{
				return _isLoaded;
			}
			set
			{
				_isLoaded = value;
			}
		}

		#endregion
	}
}
