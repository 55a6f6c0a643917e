/*
 * A test mode holding at most one RadioSequenceObject per RadioSequenceTypes. The readonly
 * dictionary is created with each object and handed out directly, so callers fill it in place.
 * Dictionary.Add throws on a repeated type, while the indexer replaces the existing entry.
 */
using Commander.Core.Radio.Helpers.Constants;
using System;
using System.Collections.Generic;

namespace Commander.Core.Radio.Helpers.Parameter
{
    public class RadioTestModeObject
    {
        public RadioTestModeTypes Type { get; set; }

        private readonly Dictionary<RadioSequenceTypes, RadioSequenceObject> _sequences = new Dictionary<RadioSequenceTypes, RadioSequenceObject>();

        public Dictionary<RadioSequenceTypes, RadioSequenceObject> Sequences { get { return this._sequences; } }
    }
}
