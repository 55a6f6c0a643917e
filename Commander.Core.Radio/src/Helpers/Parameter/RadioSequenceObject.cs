/*
 * One sequence for a sequence type: the Sequence byte starts at 0xFF until set, and the Prompt
 * flag starts false.
 */
using Commander.Core.Radio.Helpers.Constants;
using System;

namespace Commander.Core.Radio.Helpers.Parameter
{
    public class RadioSequenceObject
    {
        public RadioSequenceTypes Type { get; set; }

        public byte Sequence { get; set; } = 0xFF;

        public bool Prompt { get; set; } = false;
    }
}
