// Stand-in for Android.Text and Android.Text.Method of Mono.Android (not served here): text
// watchers, input filters, input types, editable and spannable texts, key listeners and movement
// methods. The host shows no styled text, so its texts carry no spans.
using System;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000,
        TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000
    }

    public interface ISpanned : ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
    }

    /// <summary>Text that can be changed (the text of an edit field).</summary>
    public interface IEditable : ISpannable
    {
    }

    /// <summary>Told before, while and after the text of a text view changes.</summary>
    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    /// <summary>
    /// Filters a change of a text: source[start, end) is to replace dest[dstart, dend). Returns
    /// the text to put in instead, or null to keep source as it is.
    /// </summary>
    public interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>Keeps a text at most max chars long, cutting what is put in.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        private readonly int _max;

        public InputFilterLengthFilter(int max)
        {
            _max = max;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = _max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
            {
                return new SpannableString(new Java.Lang.String(""));
            }
            if (keep >= end - start)
            {
                return null;
            }
            return new SpannableString(new Java.Lang.String(source.ToString().Substring(start, keep)));
        }
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string _text;

        public SpannableString(ICharSequence source)
        {
            _text = source.ToString();
        }

        public char CharAt(int index) => _text[index];
        public int Length() => _text.Length;
        public override string ToString() => _text;
    }

    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        private readonly string _text;

        public SpannableStringBuilder(string text)
        {
            _text = text ?? "";
        }

        public char CharAt(int index) => _text[index];
        public int Length() => _text.Length;
        public override string ToString() => _text;
    }

    public static class TextUtils
    {
        /// <summary>
        /// Copies the spans of source[start, end) of the given kind to dest at destoff; the host's
        /// texts carry no spans (styling is drawing), so there are none to copy.
        /// </summary>
        public static void CopySpansFrom(ISpanned source, int start, int end, Class kind, ISpannable dest, int destoff)
        {
        }
    }
}

namespace Android.Text.Method
{
    /// <summary>Which keys a text field takes.</summary>
    public interface IKeyListener
    {
    }

    /// <summary>How the content of a text view moves (scrolls).</summary>
    public interface IMovementMethod
    {
    }

    /// <summary>Takes the keys of the given characters only.</summary>
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted)
        {
            Accepted = accepted;
        }

        internal string Accepted { get; }

        public static DigitsKeyListener GetInstance(string accepted)
        {
            return new DigitsKeyListener(accepted);
        }
    }

    /// <summary>Scrolls the text of a view that is longer than the view.</summary>
    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }
}
