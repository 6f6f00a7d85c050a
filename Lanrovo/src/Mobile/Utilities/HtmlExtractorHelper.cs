/*
 * Unescapes &lt; and &gt; so encoded tags parse as markup, then returns the parsed document's
 * top-level nodes.
 */
using HtmlAgilityPack;

namespace Lanrovo.Mobile.Utilities;
public static class HtmlExtractorHelper
{
	public static List<HtmlNode> SplitHtmlIntoNodes(string input)
	{
		input = input.Replace("&lt;", "<");
		input = input.Replace("&gt;", ">");

		var htmlDoc = new HtmlDocument();
		htmlDoc.LoadHtml(input);

		var nodes = htmlDoc.DocumentNode.ChildNodes.ToList();

		return nodes;
	}
}
