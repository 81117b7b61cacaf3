/*
 * Calls the eWebEditor control directly, with no page around it, to check the HTML it gives before
 * PreRender and how LoadPostData takes a posted value.
 */
using System.Collections.Specialized;
using eWebEditorControl;
using Xunit;

namespace eWebEditorServerControl.Tests
{
	#region eWebEditorTests
	/// <summary>
	/// The control's own calls, outside a page: the textarea that CreateHtml gives before PreRender, and LoadPostData.
	/// </summary>
	public class eWebEditorTests
	{
		[Fact]
		public void CreateHtmlBeforePreRenderGivesEncodedTextarea()
		{
			eWebEditor editor = new eWebEditor();
			editor.ID = "Editor1";
			editor.Value = "<p>a & \"b\"</p>";

			// The Value's angle brackets, ampersand and quotes come out HTML-encoded inside a
			// textarea named by the ID.
			Assert.Equal("<textarea name=\"Editor1\" rows=\"4\" cols=\"40\" style=\"width: 550px; height: 350px\" wrap=\"virtual\">&lt;p&gt;a &amp; &quot;b&quot;&lt;/p&gt;</textarea>", editor.CreateHtml());
		}

		[Fact]
		public void LoadPostDataTakesOnlyAChangedValue()
		{
			eWebEditor editor = new eWebEditor();
			editor.Value = "<p>old</p>";
			NameValueCollection posted = new NameValueCollection();
			posted["Editor1"] = "<p>new</p>";

			// The first call returns true because the posted value differs, and stores it; the
			// second returns false because Value now matches.
			Assert.True(editor.LoadPostData("Editor1", posted));
			Assert.Equal("<p>new</p>", editor.Value);
			Assert.False(editor.LoadPostData("Editor1", posted));
			Assert.Equal("<p>new</p>", editor.Value);
		}
	}
	#endregion
}
