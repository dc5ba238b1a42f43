/*
 * Displays one row of the mail list. init copies a Mail's title, sender and time into labels, sets
 * the read or unread icon and fills up to four attachment slots. onPress records the pointer
 * height and onRelease compares it, so a short tap opens the detail view through MailPanel while a
 * vertical drag does not. Start fills two fixed captions with localized strings.
 */
using System.Collections.Generic;
using UnityEngine;
using static ClientDefine;

public class MailCell : MonoBehaviour
{
	private const float dragThreshold = 15.0f;
	public UILabel title;
	public UILabel sender;
	public UILabel timestamp;
	public UISprite statusIcon;
	public Mail mail;
	public MailPanel mp;
	public UISprite[] attachmentFrames = new UISprite[4];
	public UISprite[] attachmentBGs = new UISprite[4];
	public UITexture[] attachmentIcons = new UITexture[4];
	public UILabel[] attachmentCounts = new UILabel[4];
	public GameObject attachmentsLabel;
	public UILabel m_label_mailFrom;
	
	/// <summary>
	/// Read and unread icons sit at different heights, y 4 and y -4. The icon's x and z are kept.
	/// </summary>
	void setMailIcon(bool isRead)
	{
		Vector3 v = statusIcon.transform.localPosition;
		if (isRead) {
			statusIcon.spriteName = "icon_read";
			statusIcon.transform.localPosition = new Vector3(v.x, 4.0f, v.z);
		}
		else {
			statusIcon.spriteName = "icon_unread";
			statusIcon.transform.localPosition = new Vector3(v.x, -4.0f, v.z);
		}
	}
	
	public void init(Mail m)
	{
		mail = m;
		title.text = m.title;
		sender.text = m.sender;
		timestamp.text = m.timestamp;
		setMailIcon(m.isRead);
		statusIcon.MakePixelPerfect();
		showAttachments(m.attachments);
	}
	public static  string  frameNameFromQuality (int r,int m_ClassValue,int type)
	{
		return UIGlobal.FrameNameFromQuality (r, m_ClassValue, type);
	}
	
	/// <summary>
	/// Each entry is an {itemId, count} pair, and the nth entry fills slot n. Attachments are shown
	/// only when the list is non-empty and mail.status is below 3. Example: two entries fill slots
	/// 0 and 1, and the trailing loop hides frames 2 and 3.
	/// </summary>
	public void showAttachments(List<int[]> attachmentsList)
	{
		int size = attachmentsList.Count;
		if (size > 0 && mail.status < 3) {
			attachmentsLabel.SetActive(true);
			int i = 0;
			foreach (int[] itemAmountTuple in attachmentsList) {
				ItemData id = DataTables.GetItemData(itemAmountTuple[0]);
				attachmentFrames[i].gameObject.SetActive(true);						
				ABLoader.setItemIcon(attachmentIcons[i], id.m_Icon);
				attachmentFrames[i].spriteName = UIGlobal.FrameNameFromQuality(id.m_Quality,id.m_ClassValue1,id.m_Type);
				attachmentBGs[i].spriteName = UIGlobal.BGNameFromQuality(id.m_Quality);
				// Count labels are optional per slot, so a slot without one still shows its icon
				// and frame.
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
	
	private float onPressYPos  = 0;
	public void onPress() {
		onPressYPos = Input.mousePosition.y;
	}
	
	/// <summary>
	/// A release within 15 units of the press height counts as a tap. Example: press at y 300 and
	/// release at 310 differ by 10, which opens the mail. A release at 320 differs by 20, so it is
	/// treated as a scroll and ignored. Only the icon is switched to read here.
	/// </summary>
	public void onRelease() {
		if (Mathf.Abs(Input.mousePosition.y - onPressYPos) <= dragThreshold) {
			mp.showMailDetail(mail);
			setMailIcon(true);
		}
	}
	// Use this for initialization
	void Start () {
		m_label_mailFrom.text = Global.GetErrorString ("28025");
		attachmentsLabel.GetComponent<UILabel> ().text = Global.GetErrorString ("28026");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
