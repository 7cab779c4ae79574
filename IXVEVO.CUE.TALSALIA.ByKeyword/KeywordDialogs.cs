using System;
using System.Windows.Forms;
using IXVEVO.CUE.TALSALIA.AssetManagement;

namespace IXVEVO.CUE.TALSALIA
{
	/// <summary>
	/// Asks for a new keyword's name; on OK the keyword goes into the catalog and the lists of the
	/// Assign panel, selected.
	/// </summary>
	public class CreateKeyword : MsgDlg
	{
		protected ByKeywordUICtrl _UICtrl;
		protected AssignKeyword _AssignKeyword;
		private TextBox _Name = new TextBox();

		public CreateKeyword(ByKeywordUICtrl uiCtrl, AssignKeyword assignKeyword) : this(uiCtrl, assignKeyword, "BK.NewBtn", "")
		{
		}

		protected CreateKeyword(ByKeywordUICtrl uiCtrl, AssignKeyword assignKeyword, string textID, string keyword)
			: base(uiCtrl.LoadResourceString(textID), "", uiCtrl.LoadResourceString("BK.ByKeywordTitle"))
		{
			_UICtrl = uiCtrl;
			_AssignKeyword = assignKeyword;
			_Name.SetBounds(16, 48, 328, 20);
			_Name.Text = keyword;
			this.Controls.Add(_Name);
			_Name.BringToFront();
			SetButtons(MessageBoxButtons.OKCancel);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			string title = _Name.Text.Trim();
			if (this.DialogResult == DialogResult.OK && title != "")
				Apply(title);
		}

		protected virtual void Apply(string title)
		{
			_UICtrl.CreateKeyword(title);
			_AssignKeyword.KeywordNotify();
			_AssignKeyword.SetSelectionFocus(title);
		}
	}

	/// <summary>
	/// Renames the keyword in the catalog and in the Assign panel's lists.
	/// </summary>
	public class EditKeyword : CreateKeyword
	{
		private string _strKeyword;

		public EditKeyword(ByKeywordUICtrl uiCtrl, AssignKeyword assignKeyword, string keyword) : base(uiCtrl, assignKeyword, "BK.EditBtn", keyword)
		{
			_strKeyword = keyword;
		}

		/// <summary>
		/// A name that another keyword already has renames nothing: as with New..., that keyword is selected.
		/// </summary>
		protected override void Apply(string title)
		{
			if (!Array.Exists(_UICtrl.KeywordList, k => string.Compare(k, title, true) == 0 && k != _strKeyword))
			{
				new KeywordProxy(_strKeyword).Title = title;
				_AssignKeyword.RemoveAddItem(_strKeyword, title);
			}
			base.Apply(title);
		}
	}

	/// <summary>
	/// Deletes the keyword from the catalog (and so from every picture) and from the panel's lists.
	/// </summary>
	public class DeleteKeyword : MsgDlg
	{
		private AssignKeyword _AssignKeyword;
		private string _strKeyword;

		public DeleteKeyword(ByKeywordUICtrl uiCtrl, AssignKeyword assignKeyword, string keyword)
			: base(uiCtrl.LoadResourceString("BK.DeleteBtn"), keyword, uiCtrl.LoadResourceString("BK.ByKeywordTitle"))
		{
			_AssignKeyword = assignKeyword;
			_strKeyword = keyword;
			SetButtons(MessageBoxButtons.OKCancel);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (this.DialogResult == DialogResult.OK)
			{
				ImageManagerProxy.Instance.DeleteKeyword(new KeywordProxy(_strKeyword));
				_AssignKeyword.RemoveAddItem(_strKeyword, null);
				_AssignKeyword.KeywordNotify();
			}
		}
	}

	/// <summary>
	/// OK or Cancel before the keywords are assigned to the selected pictures.
	/// </summary>
	public class Confirmation : MsgDlg
	{
		public Confirmation(ByKeywordUICtrl uiCtrl, string[] keywords) : this(uiCtrl, "BK.AssignBtnWT", keywords)
		{
		}

		protected Confirmation(ByKeywordUICtrl uiCtrl, string textID, string[] keywords)
			: base(uiCtrl.LoadResourceString(textID), string.Join(", ", keywords), uiCtrl.LoadResourceString("BK.ByKeywordTitle"))
		{
			SetButtons(MessageBoxButtons.OKCancel);
		}
	}

	/// <summary>
	/// OK or Cancel before the keywords are taken off the selected pictures.
	/// </summary>
	public class RemoveConfirmation : Confirmation
	{
		public RemoveConfirmation(ByKeywordUICtrl uiCtrl, string[] keywords) : base(uiCtrl, "BK.AssignRemoveBtnWT", keywords)
		{
		}
	}

	/// <summary>
	/// OK or Cancel before the Assign panel closes with changes not assigned.
	/// </summary>
	public class CloseConfirmation : Confirmation
	{
		public CloseConfirmation(ByKeywordUICtrl uiCtrl) : base(uiCtrl, "BK.CloseConfirmText", new string[0])
		{
		}
	}
}
