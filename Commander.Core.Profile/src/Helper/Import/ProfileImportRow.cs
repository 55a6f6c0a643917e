/*
 * Holds one imported row as a bindable list of cell strings; Add appends a value and raises
 * PropertyChanged for Values, because a plain List does not notify bound views.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace Commander.Core.Profile.Helper.Import
{
    public class ProfileImportRow : MvxNotifyPropertyChanged
    {
        private readonly List<string> _values = new List<string>();

        public string HeaderText => "Header3";

        public List<string> Values => _values;

        public void Add(string value)
        {
            Values.Add(value);
            RaisePropertyChanged(() => Values);
        }
    }
}
