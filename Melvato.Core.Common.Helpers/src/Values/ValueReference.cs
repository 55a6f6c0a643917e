namespace Melvato.Core.Common.Helpers.Values
{
	/// <summary>
	/// Holds a value as a reference, so a value type can be passed to a dialog and its result
	/// handed back.
	/// </summary>
	public class ValueReference<T>
	{
		public T Value { get; set; }

		public ValueReference()
		{
		}

		public ValueReference(T value)
		{
			Value = value;
		}
	}
}
