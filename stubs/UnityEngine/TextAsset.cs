// Stands in for UnityEngine.TextAsset: a .json or .txt file under Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}
}
