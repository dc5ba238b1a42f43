/*
 * Shows one mail in full: title, sender, date, body and up to four attachments. init also styles
 * and enables the collect button only when the mail has attachments not yet taken. delete and
 * getAttachments pass the stored mail to MailPanel or Mail and close the view. Start fills the
 * fixed captions with localized strings.
 */
using UnityEngine;
using System.Collections.Generic;
using static ClientDefine;

public class MailDetail : MonoBehaviour
{
	public UILabel title;
	public UILabel sender;
	public UILabel date;
	public UILabel content;
	public MailPanel mp;
	private Mail _m;
	public UISprite[] attachmentFrames = new UISprite[4];
	public UISprite[] attachmentBGs = new UISprite[4];
	public UITexture[] attachmentIcons = new UITexture[4];
	public UILabel[] attachmentCounts = new UILabel[4];
	public GameObject attachments;
	public GameObject attachmentsLabel;
	public UIButton getAttachmentButton;
	public UILabel m_label_mailFrom;
	public UILabel m_attachmentsLabel;
	public UILabel m_DeleteMail;
	public UILabel m_GetAttachment;

	
	public void init(Mail m)
	{
		_m = m;
		title.text = m.title;
		sender.text = m.sender;
		date.text = m.timestamp;
		content.text = m.content;
		// Called after the body text is set so the collider matches the new text.
		content.ResizeCollider();
		// Both the sprite and normalSprite are set, so the button keeps the chosen look after
		// hover or press states reset it.
		if (m.hasAttachment && !m.attachmentsTaken) {
			getAttachmentButton.GetComponent<UISprite>().spriteName = "button_clear";
			getAttachmentButton.normalSprite = "button_clear";
		}
		else {
			getAttachmentButton.GetComponent<UISprite>().spriteName = "button_normal";
			getAttachmentButton.normalSprite = "button_normal";
		}
		getAttachmentButton.isEnabled = (m.hasAttachment && !m.attachmentsTaken);
		
		showAttachments(m.attachments);
	}
	
	public void delete()
	{
		// The mail is deleted through MailPanel before the detail view is closed.
		mp.deleteMail(_m);
		mp.hideMailDetail(null);
	}
	
	public void getAttachments()
	{
		Debug.Log("getAttachments");
		// The view is closed before the attachment request for this mail's ID is sent.
		mp.hideMailDetail(null);
		Mail.getAttachmentsWithID(_m.mailID);
	}
	
	/// <summary>
	/// Uses the same {itemId, count} slot filling and status-below-3 rule as the list row. Here
	/// each used slot's background is activated too, and the trailing loop deactivates the
	/// remaining frames.
	/// </summary>
	public void showAttachments(List<int[]> attachmentsList)
	{
		int size = attachmentsList.Count;
		if (size > 0 && _m.status < 3) {
			attachmentsLabel.SetActive(true);
			int i = 0;
			foreach (int[] itemAmountTuple in attachmentsList) {
				ItemData id = DataTables.GetItemData(itemAmountTuple[0]);
				attachmentFrames[i].gameObject.SetActive(true);
				attachmentBGs[i].gameObject.SetActive(true);
				ABLoader.setItemIcon(attachmentIcons[i], id.m_Icon);
				attachmentFrames[i].spriteName = UIGlobal.FrameNameFromQuality(id.m_Quality,id.m_ClassValue1,id.m_Type);
				attachmentBGs[i].spriteName = UIGlobal.BGNameFromQuality(id.m_Quality);
				if (attachmentCounts[i] != null && attachmentCounts[i].gameObject != null) {
					attachmentCounts[i].text = itemAmountTuple[1]+"";
				}
				i++;
			}
			for (; i < 4; ++i) {
				attachmentFrames[i].gameObject.SetActive(false);
			}
		}
		else {
			hideAttachments();
		}
	}
	
	public void hideAttachments()
	{
		attachmentsLabel.SetActive(false);
		foreach (UISprite spr in attachmentFrames) {
			spr.gameObject.SetActive(false);						
		}
	}
	// Use this for initialization
	void Start () {
		m_label_mailFrom.text = Global.GetErrorString ("28025");
		m_attachmentsLabel.GetComponent<UILabel> ().text = Global.GetErrorString ("28026");
		m_DeleteMail.text = Global.GetErrorString ("28027");
		m_GetAttachment.text = Global.GetErrorString ("28028");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
