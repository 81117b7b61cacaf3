/*
 * An ASP.NET server control that shows a rich-text editor and reads the edited text back on
 * postback. It renders either a hidden input plus an iframe that loads the editor page, or a plain
 * textarea. Every setting, including Value, is stored in ViewState, and each getter supplies its
 * own default, so settings survive round trips. OnPreRender runs the browser check and stores the
 * result in a flag that Render reads to choose the markup; the check currently returns true for
 * every request. LoadPostData copies the posted field named by UniqueID into Value, and a designer
 * class draws a grey placeholder box at design time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Collections.Specialized;




namespace eWebEditorControl
{
	#region eWebEditor
	/// <summary>
	/// ValidationProperty("Value") makes validators check the edited text, and DefaultProperty
	/// marks Value as the main property.
	/// </summary>
	[ParseChildren(false)]
    [Designer(typeof(eWebEditorDesigner))]
	[ToolboxData("<{0}:eWebEditor runat=server></{0}:eWebEditor>")]
	[ValidationProperty("Value")]
	[DefaultProperty("Value")]
	public class eWebEditor : Control, IPostBackDataHandler
	{
		#region Fields
		/// <summary>
		/// Stays false until OnPreRender runs, so a Render before that point, for example through
		/// CreateHtml outside the page cycle, emits the textarea.
		/// </summary>
		private bool _IsCompatible = false;
		#endregion

		#region Constructors
		public eWebEditor()
		{
		}
		#endregion

		#region Properties
		[DefaultValue( "" ),]
		public string Value
		{
			get
			{   
				// When nothing has been stored under this key, the getter returns an empty string
				// rather than null.
				Object oValue = ViewState["Value"];
				if( null != oValue )
					return (string)oValue;
				return String.Empty;
			}
			set{ ViewState["Value"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器所在目录的虚拟路径。路径的最后一个字符应该是“/”。如果你的 eWebEditor 编辑器所在目录是你 WEB 跟主目录下的 eWebEditor 目录，那么 BasePath 参数的值应该是“/eWebEditor/”。
		/// </summary>
		[DefaultValue("/ewebeditor/")]
		public string BasePath
		{
			get
			{   
				Object oValue = ViewState["BasePath"];
				if( null != oValue )
					return (string)oValue;
				// Render places "ewebeditor.htm" directly after this value, so any BasePath set
				// here must end with a slash.
				return "/ewebeditor/";
			}
			set{ ViewState["BasePath"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器所使用的样式名称，样式名称与 style 目录下的样式子目录名对应。例如“coolblue”或“office2003”等。
		/// </summary>
		[DefaultValue("coolblue")]
		public string StyleID
		{
			get
			{   
				Object oValue = ViewState["StyleID"];
				if( null != oValue )
					return (string)oValue;
				return "coolblue";
			}
			set{ ViewState["StyleID"] = value;}
		}
		/// <summary>
		/// 该参数用来指定附件上传和远程文件抓取的文件保存自目录，目录名称和 BaseUrl 相对应，如果不使用该参数或者参数值为空，则使用默认的目录值。
		/// </summary>
		[DefaultValue("")]
		public string CusDir
		{
			get
			{   
				Object oValue = ViewState["CusDir"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["CusDir"] = value;}
		}
		/// <summary>
		/// 设置当没有执行 eWebEditor 编辑器初始化构造函数，并且网页采用 html 文本方式的情况下，eWebEditor 编辑器默认编辑的原始内容。
		/// </summary>
		[DefaultValue("")]
		public string OriginalFilename
		{
			get
			{   
				Object oValue = ViewState["OriginalFilename"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["OriginalFilename"] = value;}
		}
		/// <summary>
		/// 设置当没有执行 eWebEditor 编辑器初始化构造函数，并且网页采用 html 文本方式的情况下，eWebEditor 编辑器的内容保存的路径 URL。该 URL 地址可以是一个相对于网页的相对 URL 地址，也可以是一个绝对 URL 地址。
		/// </summary>
		[DefaultValue("")]
		public string SaveFilename
		{
			get
			{   
				Object oValue = ViewState["SaveFilename"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["SaveFilename"] = value;}
		}
		/// <summary>
		/// 设置当没有执行 eWebEditor 编辑器初始化构造函数，并且网页采用 html 文本方式的情况下，eWebEditor 编辑器的内容保存的物理文件路径。该路径可以是绝对路径，也可以是一个相对于浏览网页的相对路径。路径都应是一个实际文件（即包含文件名）而不是一个目录名。该路径的文件名称应和 SaveFilename 一致。
		/// </summary>
		[DefaultValue("")]
		public string SavePathFilename
		{
			get
			{   
				Object oValue = ViewState["SavePathFilename"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["SavePathFilename"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器编辑模式下（DESIGN视图）加载的网页的样式表。
		/// </summary>
		[DefaultValue("")]
		public string ExtCSS
		{
			get
			{   
				Object oValue = ViewState["ExtCSS"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["ExtCSS"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器使用的皮肤名称，皮肤是 Office 2003 样式可用。皮肤名称与 style 目录下的 Office 2003 样式的 skin 目录下的子目录对应。
		/// </summary>
		[DefaultValue("")]
		public string Skin
		{
			get
			{   
				Object oValue = ViewState["Skin"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["Skin"] = value;}
		}
		/// <summary>
		/// 强制固定编辑器的总宽度值（删除工具栏右侧的隐藏按钮）。该参数值为数字，单位为“像素”，参数值为“0”或者整个参数删除将失去该设置功能
		/// </summary>
		[DefaultValue("")]
		public string FixWidth
		{
			get
			{   
				Object oValue = ViewState["FixWidth"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["FixWidth"] = value;}
		}
		/// <summary>
		/// 指定编辑器使用的语言，该参数可以实现 eWebEditor 编辑器根据预设的语言变量进行来初始化 eWebEditor 编辑器工具栏和菜单。不使用该参数或参数值为空时系统为中文版，参数值为“en-us”时为英文版。
		/// </summary>
		[DefaultValue("")]
		public string Lang
		{
			get
			{   
				Object oValue = ViewState["Lang"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["Lang"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器使用的是否为只读模式。不使用该参数或参数值为空时系统为非只读模式，参数值为“true”时为只读模式
		/// </summary>
		[DefaultValue("")]
		public string ReadOnly
		{
			get
			{   
				Object oValue = ViewState["ReadOnly"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["ReadOnly"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器是否根据编辑器内容自动调整编辑器布局，以实现类似与 DIV 自动伸长缩短功能。该参数值为数字，单位为“像素”，参数值为“0”或者参数删除将失去该设置功能。
		/// </summary>
		[DefaultValue("")]
		public string AutoGrow
		{
			get
			{   
				Object oValue = ViewState["AutoGrow"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["AutoGrow"] = value;}
		}
		/// <summary>
		/// 设置 eWebEditor 编辑器显示图文一体化表格中的图文字母 Logo 图标，该参数的设置值为任意英文字母，为第一个或者唯一一个。
		/// </summary>
		[DefaultValue("")]
		public string TitleImage
		{
			get
			{   
				Object oValue = ViewState["TitleImage"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["TitleImage"] = value;}
		}

		/// <summary>
		/// 如果传递该参数，那么该参数值将会作为附件上传和远程文件抓取时所使用的文件保存名称，注意保护文件扩展名的合法性
		/// </summary>
		[DefaultValue("")]
		public string SKey
		{
			get
			{   
				Object oValue = ViewState["SKey"];
				if( null != oValue )
					return (string)oValue;
				return "";
			}
			set{ ViewState["SKey"] = value;}
		}



		/// <summary>
		/// 指定编辑器的宽度。（目前已经不支持传统的 Over-Width 和 Over-Height 控制方式，请使用 Width 和 Height 属性来进行相关设定。）
		/// </summary>
		[Category( "Appearence"), DefaultValue("550px"),]
		public string Width
		{
			get
			{   
				Object oValue = ViewState["Width"];
				if( null != oValue )
					return (string)oValue;
				return "550px";
			}
			set{ ViewState["Width"] = value;}
		}
		/// <summary>
		/// 指定编辑器的高度。（目前已经不支持传统的 Over-Width 和 Over-Height 控制方式，请使用 Width 和 Height 属性来进行相关设定。）
		/// </summary>
		[DefaultValue("350px"), Category( "Appearence")]
		public string Height
		{
			get
			{   
				Object oValue = ViewState["Height"];
				if( null != oValue )
					return (string)oValue;
				return "350px";
			}
			set{ ViewState["Height"] = value;}
		}
		#endregion


		#region 表现逻辑代码


		/// <summary>
		/// 生成完整的 Html 代码文本。
		/// </summary>
		/// <returns>根据 eWebEditor 编辑器属性生成的 Html 代码</returns>
		public string CreateHtml()
		{
			// Runs the same Render as the page, so the output follows the current _IsCompatible
			// flag.
			StringWriter writer = new StringWriter();
			HtmlTextWriter html = new HtmlTextWriter(writer);
			Render(html);
			return writer.ToString();
		}
		/// <summary>
		/// 输出生成 eWebEditor 编辑器的 Html 代码。
		/// </summary>
		/// <param name="output">用来输出 eWebEditor 编辑器 Html 代码的 HtmlTextWriter 对象</param>
		protected override void Render(HtmlTextWriter output)
		{
			if (_IsCompatible)
			{
				// The id parameter carries ClientID so the editor page can find the hidden input
				// with that id. For example, the default BasePath "/ewebeditor/" and style
				// "coolblue" give "/ewebeditor/ewebeditor.htm?id=...&style=coolblue&cusdir=...".
				// Every parameter is always present, and empty settings appear as empty values.
				string link = BasePath + "ewebeditor.htm?id=" + this.ClientID + "&style=" + StyleID + "&cusdir=" + CusDir + "&originalfilename=" + OriginalFilename + "&savefilename=" + SaveFilename + "&savepathfilename=" + SavePathFilename + "&extcss=" + ExtCSS + "&skin=" + Skin + "&fixwidth=" + FixWidth + "&lang=" + Lang + "&readonly=" +ReadOnly + "&autogrow=" + AutoGrow + "&titleimage=" + TitleImage + "&skey=" + SKey;
				// The input is named UniqueID, so its posted value comes back under the
				// postDataKey that LoadPostData reads. HTML-encoding keeps quotes and angle
				// brackets in Value from breaking out of the attribute.
				output.Write("<input type=\"hidden\" id=\"{0}\" name=\"{1}\" value=\"{2}\" />", ClientID, UniqueID, HttpUtility.HtmlEncode(Value));
				// The frame id is ClientID followed by "_Frame". Width and Height are written as
				// given, such as "550px".
				output.Write("<iframe id=\"{0}_Frame\" src=\"{1}\" width=\"{2}\" height=\"{3}\" frameborder=\"no\" scrolling=\"no\"></iframe>",
					ClientID, link, Width, Height);
			}
			else
			{
				// This fallback is also named UniqueID, so postback reading works the same way in
				// both modes. The encoded Value becomes the element's text.
				output.Write("<textarea name=\"{0}\" rows=\"4\" cols=\"40\" style=\"width: {1}; height: {2}\" wrap=\"virtual\">{3}</textarea>",
					UniqueID, Width, Height, HttpUtility.HtmlEncode(Value));
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// Computed on every request after the base handler has run, so the choice of markup
			// follows the current request.
			_IsCompatible = CheckBrowserCompatibility();
		}

		public bool CheckBrowserCompatibility()
		{
			return IsCompatibleBrowser();
		}
		/// <summary>
		/// 检查当前使用的浏览器是否是兼容浏览器。所有浏览器均视为兼容浏览器。
		/// </summary>
		/// <returns>始终返回 true。</returns>
		public static bool IsCompatibleBrowser()
		{
			// Reads the request from HttpContext.Current, so it needs an active HTTP request.
			return IsCompatibleBrowser(HttpContext.Current.Request);
		}

		/// <summary>
		/// 检查提供的 Request 对象是否来自于兼容的浏览器。所有浏览器均视为兼容浏览器。
		/// </summary>
		/// <param name="request">被检查的 Request 对象</param>
		/// <returns>始终返回 true。</returns>
		public static bool IsCompatibleBrowser(HttpRequest request)
		{
			// The request is not inspected, so every caller gets true.
			return true;
		}
		#endregion

		#region IPostBackDataHandler 成员

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// NameValueCollection returns null for a missing key, and null differs from the string
			// that Value returns, so it is stored and reported as a change.
			string postedData = postCollection[postDataKey];

			// String inequality compares content, so posting back unchanged text returns false.
			// When this returns true, the page later calls RaisePostDataChangedEvent.
			if (postedData != Value)
			{
				Value = postedData;
				return true;
			}
			return false;
		}

		public void RaisePostDataChangedEvent()
		{
			// No change event is raised, so pages must read Value to see edits.
			return;
		}
		#endregion

	}
	public class eWebEditorDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
			// The designer is attached only to eWebEditor through the Designer attribute, which
			// makes this cast hold.
			eWebEditor editor = (eWebEditor)this.Component;
            // The placeholder table uses the control's Width and Height strings and shows its ID
            // in bold, so the design surface reflects the configured size.
            return String.Format("<TABLE width=\"{0}\" height=\"{1}\" bgcolor=\"#f5f5f5\" bordercolor=\"#c7c7c7\" cellpadding=\"0\" cellspacing=\"0\" border=\"1\"><TR><TD valign=\"middle\" align=\"center\">eWebEditor - <B>{2}</B></TD></TR></TABLE>",editor.Width, editor.Height,editor.ID);

		}

    }
	#endregion
}
