// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): the result every SDK call answers with.
namespace Kakaogame.SDK
{
	public class KGResult
	{
		public const int Success = 200;

		public int code;
		public string description;

		public KGResult(int code, string description)
		{
			this.code = code;
			this.description = description;
		}

		public bool isSuccess
		{
			get { return code == Success; }
		}

		public override string ToString()
		{
			return "KGResult(" + code + ", " + description + ")";
		}
	}

	public class KGResult<T> : KGResult
	{
		public T content;

		public KGResult(int code, string description, T content)
			: base(code, description)
		{
			this.content = content;
		}
	}
}
