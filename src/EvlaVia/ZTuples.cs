/*
 * Small mutable generic holders that pair two or four values under named properties. Their
 * constructors are internal, so only code in the same assembly can create them.
 */
namespace EvlaVia
{
	public class TupleSP<T1, T2>
	{
		internal TupleSP(T1 first, T2 second)
		{
			Data = first;
			Count = second;
		}

		public T1 Data { get; set; }

		public T2 Count { get; set; }
	}

	public class TupleTishi<T1, T2>
	{
		internal TupleTishi(T1 first, T2 second)
		{
			Text = first;
			Type = second;
		}

		public T1 Text { get; set; }

		public T2 Type { get; set; }
	}

	public class TupleJiesuan<T1, T2, T3, T4>
	{
		internal TupleJiesuan(T1 first, T2 second, T3 third, T4 fourth)
		{
			Name = first;
			First = second;
			To = third;
			IsJinsheng = fourth;
		}

		public T1 Name { get; set; }

		public T2 First { get; set; }

		public T3 To { get; set; }

		public T4 IsJinsheng { get; set; }
	}
}
