/*
 * Represents one file in a bindable list. Setting the full path derives the name, directory and
 * extension once, while selection and an integer error value raise property change notifications
 * for bound views.
 */
using MvvmCross.ViewModels;
using System.IO;
using System.Linq.Expressions;

namespace Commander.Core.Base.Helpers.File
{
	public class FileObject : MvxNotifyPropertyChanged
	{
		private string _filename = "";
		public string FileName
		{
			get
			{
				return _filename;
			}
		}

		private string _filepath = "";
		public string FilePath
		{
			get
			{
				return _filepath;
			}
		}

		private string _fileextension = "";
		public string FileExtension
		{
			get
			{
				return _fileextension;
			}
		}

		private string _fullname = "";
		public string FullName
		{
			get
			{
				return _fullname;
			}
			set
			{
				// The four path properties change here without any RaisePropertyChanged, unlike
				// IsSelected and Error.
				if (_fullname != value)
				{
					_fullname = value;
					_filename = Path.GetFileName(_fullname);
					_filepath = Path.GetDirectoryName(_fullname);
					_fileextension = Path.GetExtension(_fullname);
				}
			}
		}

		private bool _isselected = false;
		public bool IsSelected
		{
			get
			{
				return _isselected;
			}
			set
			{
				if (_isselected != value)
				{
					_isselected = value;
					RaisePropertyChanged(() => IsSelected);
				}
			}
		}

		/// <summary>
		/// Starts at 2 rather than 0, so a new object already carries a non-zero Error value.
		/// </summary>
		private int _error = 2;
		public int Error
		{
			get
			{
				return _error;
			}
			set
			{
				if (_error != value)
				{
					_error = value;
					RaisePropertyChanged(() => Error);
				}
			}
		}

		public FileObject(string fullname)
		{
			// Goes through the FullName setter so name, directory and extension are derived at
			// construction.
			FullName = fullname;
		}
	}
}
