/*
 * Holds an immutable name and value, plus a flag that separates an explicitly supplied value, even
 * null or 0, from no value at all.
 */
namespace Dk.Zentevia.Tax.R75.R75Viewer
{
	internal class ReadOnlyProperty<T>
	{
		private readonly bool _hasValue;
		private readonly string _name;
		private readonly T _value;

		private ReadOnlyProperty(string name, T value, bool hasValue)
		{
			_name = name;
			_value = value;
			_hasValue = hasValue;
		}

		/// <summary>
		/// With no value given, Value returns default(T) and HasValue is false.
		/// </summary>
		public ReadOnlyProperty(string name)
				: this(name, default(T), false)
		{}

		public ReadOnlyProperty(string name, T value)
				: this(name, value, true)
		{}

		public T Value
		{
			get { return _value; }
		}

		public bool HasValue
		{
			get { return _hasValue; }
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
