/*
 * Holds one X/Y pair of a lookup table with its row index and a change flag. An assignment to X or
 * Y that passes the != test sets Modified. Because NaN != NaN is true, assigning NaN always
 * counts, so Default leaves Modified set whenever a schema is present. CopyParameterToEditor
 * copies and then clears the flag, while CopyParameterFromEditor copies only from a modified
 * source.
 */
using MvvmCross.ViewModels;

using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.LookupTable
{
    public class LookupTableObject : MvxNotifyPropertyChanged
    {
        #region Fields

        private byte _index;
        private bool _modified;

        private SchemaObject _schema;

        #endregion Fields

        #region Properties

        public byte Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(() => Index);
            }
        }
        private double _x = double.NaN;
        public double X
        {
            get => _x;
            set
            {
                if (_x != value)
                {
                    _x = value;
                    Modified = true;
                    RaisePropertyChanged(() => X);
                }
            }
        }
        private double _y = double.NaN;
        public double Y
        {
            get => _y;
            set
            {
                if (_y != value)
                {
                    _y = value;
                    Modified = true;
                    RaisePropertyChanged(() => Y);
                }
            }
        }

        public bool Modified
        {
            get => _modified;
            set
            {
                _modified = value;
                RaisePropertyChanged(() => Modified);
            }
        }

        /// <summary>
        /// Write-only; only Default reads it, and Default skips resetting X and Y when no schema is
        /// set.
        /// </summary>
        public SchemaObject Schema
        {
            set => _schema = value;
        }

        #endregion Properties

        #region Constructor

        public LookupTableObject(SchemaObject schema)
        {
            _schema = schema;
            Default();
        }

        #endregion Constructor

        #region Methods

        public void Default()
        {
            if (_schema != null)
            {
                X = double.NaN;
                Y = double.NaN;
            }
        }

        /// <summary>
        /// Modified is cleared last because copying X and Y through their setters has just raised
        /// it.
        /// </summary>
        public void CopyParameterToEditor(LookupTableObject item)
        {
            CopyInformation(item);
            CopyParameter(item);
            Modified = false;
        }

        public void CopyParameterFromEditor(LookupTableObject item)
        {
            if (item.Modified)
                CopyParameter(item);
        }

        private void CopyInformation(LookupTableObject item)
        {
            if (item != null)
                Index = item.Index;
        }

        private void CopyParameter(LookupTableObject item)
        {
            if (item != null)
            {
                X = item.X;
                Y = item.Y;
            }
        }

        #endregion Methods
    }
}
