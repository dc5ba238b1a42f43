/*
 * Mail list panel. It turns the player's server mail data into Mail objects, filters them by tag,
 * sorts them and shows them as pooled MailCell rows in a grid, with a detail view and an unread
 * indicator. Start runs initialize, which loads prefabs, spawns tag buttons and builds the list;
 * later results come in through addMail, deleteMailBehaviour, attachmentsGot and mailRead. Cells
 * are parked in a queue under mailRecycleContainer on refresh and reused. Several methods go
 * through the static instance, so the first panel to wake is the one they update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailPanel : BasePanel
{
    /// <summary>
    /// The first MailPanel to wake; refreshAllMails and Start work on it, which need not be this
    /// object.
    /// </summary>
    public static MailPanel instance;
    /// <summary>
    /// Holds one tag by default, so spawnTags creates a single button with index 0.
    /// </summary>
    private List<string> tagList = new List<string>() { "tag1" };
    private List<MailTagButton> tagButtonList = new List<MailTagButton>();
    /// <summary>
    /// All mails the panel holds; mailCellList holds only the cells shown for the active tag.
    /// </summary>
    private List<Mail> mailList = new List<Mail>();
    private List<MailCell> mailCellList = new List<MailCell>();
    private GameObject tagButtonPrefab;
    private GameObject mailCellPrefab;
    public GameObject tagContainer;
    public GameObject mailContainer;
    private UIGrid mailGrid;
    public GameObject mailRecycleContainer;
    public GameObject newMailIcon;
    /// <summary>
    /// Tag last passed to filterMails; addMail and clearTagBehaviour redraw with it.
    /// </summary>
    private int currentMailTag;
    public MailDetail md;

    public UILabel m_Title;
    public UILabel m_Empty;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        if (Active == null)
        {
            Active = this; //for BasePanel selection
        }
    }

    /// <summary>
    /// Returns BasePanel's msgReceived flag.
    /// </summary>
    public override bool hasReceivedMsg() 
    {
        return msgReceived;
    }

    public void checkUnreadMail()
    {
        if (newMailIcon == null)
        {
            // Falls back to the main city's icon when none was assigned.
            newMailIcon = UIMainCity.Active.mailNewIcon;
        }
        // Only the canopen status counts as unread; the isRead flag is not consulted.
        Mail m = mailList.Find(_m =>
        {
            return _m.status == (short)Mail.Status.canopen;
        });
        newMailIcon.SetActive(m != null);
    }

    
    // Use this for initialization
    void initialize()
    {
        mailGrid = mailContainer.gameObject.GetComponent<UIGrid>();
        if (tagButtonPrefab == null)
        {
            tagButtonPrefab = Resources.Load("UI/Mail/mailTagButton") as GameObject;
        }
        if (mailCellPrefab == null)
        {
            mailCellPrefab = Resources.Load("UI/Mail/mailListCell") as GameObject;
        }
        spawnTags();

        if (m_CloseBtn != null)
        {
            // += adds to any existing handlers, so the close button also hides the detail view.
            UIEventListener.Get(m_CloseBtn).onClick += hideMailDetail;
        }

        // mailGrid and the prefabs must be set before this spawns cells.
        refreshAllMails();		
	}
	
	void spawnTags()
	{
		int i = 0;
		foreach(string tagname in tagList) 
		{
			// clone from prefab
			MailTagButton go = spawnTag(tagname);
			tagButtonList.Add(go);
			go.selected = false;
			// Tag indices follow list order, starting at 0.
			go.tag = i++;
		}
	}

    MailTagButton spawnTag(string tagName)
    {
        GameObject go = NGUITools.AddChild(tagContainer, tagButtonPrefab);
        MailTagButton mtb;
        // Logs an error and returns null when the prefab has no MailTagButton.
        if ((mtb = go.GetComponent<MailTagButton>())==null)
        {
            Debug.LogError("spawn tag button failed!");
        }
        else
        {
            mtb.mp = this;
        }
        return mtb;
    }

    IEnumerator delayedMailReposition()
    {
        // Waiting to the end of the frame lets the grid lay out first, so the scroll view resets
        // against the new content.
        yield return new WaitForEndOfFrame();
        mailContainer.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    //refresh all mails data in panel
    public void refreshAllMails()
    {
        // Rebuilds from player data and always shows tag 0, whatever currentMailTag holds.
        instance.makeMails();
        instance.filterMails(0);
        instance.checkUnreadMail();

        base.StartCoroutine(delayedMailReposition());
    }

    /// <summary>
    /// Adds between 5 and 9 mails built with the parameterless constructor; the integer Range
    /// excludes its upper bound.
    /// </summary>
    public void makeFakeMails()
    {
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        int n = UnityEngine.Random.Range(5, 10);
        for (int i = 0; i < n; i++)
        {
            mailList.Add(new Mail());
        }
    }

    public void makeMails()
    {
        List<ClientDefine.S_MailData> mails = ClientDataManager.CurrNewPlayerData.allMails;
        // Clearing first replaces the list rather than appending to it, so repeated refreshes do
        // not duplicate mails.
        mailList.Clear();
        foreach (ClientDefine.S_MailData m in mails)
        {
            Mail newMail = new Mail(m);
            mailList.Add(newMail);
        }
    }

    public void addMail(ClientDefine.S_MailData md)
    {
        // New mail goes to the front, but the redraw sorts the list again anyway.
        mailList.Insert(0, new Mail(md));
        filterMails(currentMailTag);
    }

    public void showMailDetail(Mail m)
    {
        md.gameObject.SetActive(true);
		md.init(m);
        
        //set mail read when opening Detail;
        if (!m.isRead)
        {
            // The read request goes out only when isRead was false, so it is sent once per mail;
            // the status itself changes only in mailRead.
            m.isRead = true;
            Mail.readMailWithID(m.mailID);
        }
    }

    public void hideMailDetail(GameObject go)
    {
        md.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only asks for confirmation through MsgBox with type ClearMails; the removal happens in
    /// clearTagBehaviour.
    /// </summary>
    public void clearCurrentTag()
    {
        // some popup
        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("mail_clear_prompt"), new object[]{}), MsgBox.MsgBoxType.ClearMails);
    }

    public void clearTagBehaviour()
    {
        mailList.RemoveAll((Mail _m) =>
        {
            // Removes only mails in the current tag that have no attachment or whose attachments
            // are claimed, so unclaimed rewards stay; no server request is sent here.
            return _m.tag == currentMailTag && (!_m.hasAttachment || _m.attachmentsTaken);
        });
        filterMails(currentMailTag);
    }

    //使用tagID 来过滤邮件
    public void filterMails(int tagID)
    {
        List<Mail> tmp = mailList.FindAll((Mail m) =>
        {
            return m.tag == tagID;
        });
        spawnMails(tmp);
		
        // currentMailTag is updated only after the cells are spawned.
        currentMailTag = tagID;
    }

    /// <summary>
    /// Only requests the deletion; deleteMailBehaviour later removes the cell and the mail.
    /// </summary>
    public void deleteMail(Mail toDelete)
    {
        Mail.deleteMailWithID(toDelete.mailID);
    }

    public void deleteMailBehaviour(ulong mailID)
    {
        MailCell toDelete = mailCellList.Find(_mc =>
            {
                return _mc.mail.mailID == mailID;
            }
        );
        if (toDelete == null)
        {
            Debug.LogError("cell not found!");
        }
        // The cell returns to the pool first, then leaves the visible list; the grid closes the
        // gap and the mail is dropped from mailList.
        recycleCell(toDelete);
        mailCellList.Remove(toDelete);
        mailGrid.Reposition();
        mailList.RemoveAll(_m =>
            {
                return _m.mailID == mailID;
            }
        );
    }

    public void attachmentsGot(ulong mailID, short Status)
    {
        MailCell attach = mailCellList.Find(_mc =>
        {
            return _mc.mail.mailID == mailID;
        }
        );
        // Sets the new status, grants each [itemID, count] pair through GetItem, hides the cell's
        // attachments, then redraws the tag so the sort moves the mail down.
        attach.mail.status = Status;
        foreach (int[] award in attach.mail.attachments)
        {
            GetItem.instance.get(award[0], award[1]);
        }
        attach.hideAttachments();

        spawnMails(mailList.FindAll(_m => _m.tag == currentMailTag));
    }

    public void mailRead(ulong mailID, short Status)
    {
        MailCell attach = mailCellList.Find(_mc =>
        {
            return _mc.mail.mailID == mailID;
        }
        );
        attach.mail.status = Status;
        attach.mail.isRead = true;
        // Re-initialising the cell shows it as read without rebuilding the list.
        attach.init(attach.mail);
    }

    void spawnMails(List<Mail> mails)
    {
        // Sorts the filtered list in place; mailList keeps its own order.
        MailSort(mails);

        clearMailCells();
        int n = mails.Count;
        for (int i = 0; i < n; i++)
        {
            MailCell mc = getMailCell();
            mc.init(mails[i]);
            // attachmentsTaken is derived again from status on every redraw, so a status set by
            // attachmentsGot carries into the flag.
            mails[i].attachmentsTaken = (mails[i].status == (short)Mail.Status.hasget);
            // md is initialised for each mail only while the detail view is closed.
            if (!md.gameObject.activeSelf)
            {
                md.init(mails[i]);
            }
            mailCellList.Add(mc);
            mc.transform.parent = mailContainer.transform;
            NGUITools.SetActive(mc.gameObject, true);
        }
        // The grid repositions on its next update, and delayedReposition resets the scroll
        // afterwards.
        mailGrid.GetComponent<UIGrid>().repositionNow = true;
        base.StartCoroutine(delayedReposition());
    }

    IEnumerator delayedReposition()
    {
        yield return new WaitForSeconds(.5f);
        // The scroll view is reset only when more than one cell is shown.
        if (mailCellList.Count > 1)
        {
            mailContainer.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Order: canopen first, then open, then hasget, then any other status; within one group a
    /// larger m_Time comes first. Example: unread mails at times 200 and 100 sort as 200, 100, and
    /// an open mail always follows every unread one.
    /// </summary>
    void MailSort(List<Mail> list)
    {
        /*
         * 邮件列表中， 未领取的邮件显示在上面，
         * （ 未领取未读的邮件显示在最上面，
         * 未领取已读的邮件次之 ）
         * ，其他es的邮件的先后顺序按照时间的先后排列。
         */

        list.Sort((Mail left, Mail right) =>
            {
                //left绿色
                if (left.status == (short)Mail.Status.canopen)
                {
                    if (right.status == (short)Mail.Status.canopen)
                    {
                        if (left.m_Time > right.m_Time)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else 
                 if (left.status == (short)Mail.Status.open)
                {
                    if (right.status == (short)Mail.Status.open)
                    {
                        if (left.m_Time > right.m_Time)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (right.status == (short)Mail.Status.canopen)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else if (left.status == (short)Mail.Status.hasget)
                {
                    if (right.status == (short)Mail.Status.hasget)
                    {
                        if (left.m_Time > right.m_Time)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (right.status == (short)Mail.Status.canopen
                        || right.status == (short)Mail.Status.open)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else //right绿色
                {
                    // A left mail with any other status goes after mails in the three named
                    // statuses.
                    if (right.status == (short)Mail.Status.canopen
                        || right.status == (short)Mail.Status.open
                        || right.status == (short)Mail.Status.hasget)
                    {
                        return 1;
                    }
                    else
                    {
                        if (left.m_Time > right.m_Time)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
            }
        );
    }

    void clearMailCells()
    {
        int n = mailCellList.Count;
        for (int i = 0; i < n; i++)
        {
            recycleCell(mailCellList[i]);
        }
        // After recycling, the visible list is empty and every old cell sits in mcpool.
        mailCellList.Clear();
    }

    /// <summary>
    /// mail cell object pool
    /// </summary>
    Queue<MailCell> mcpool = new Queue<MailCell>();
    /// <summary>
    /// Reuses a pooled cell when one exists; only an empty pool creates a new one.
    /// </summary>
    MailCell getMailCell()
    {
        if (mcpool.Count > 0)
        {
            return mcpool.Dequeue();
        }
        else
        {
            return spawnMail();
        }
    }

    void recycleCell(MailCell mc)
    {
        NGUITools.SetActive(mc.gameObject, false);
        // Moving hidden cells to another parent keeps them out of the grid's layout.
        mc.gameObject.transform.parent = mailRecycleContainer.transform;
        mcpool.Enqueue(mc);
    }

    MailCell spawnMail()
    {
        // New cells are added straight under mailContainer; pooled ones are moved back there by
        // spawnMails.
        GameObject mailCellNew = NGUITools.AddChild(mailContainer, mailCellPrefab);
         if (mailCellNew == null)
        {
            Debug.LogError("spawn mail cell failed!");
            return null;
        }
        MailCell mcCompoentNew = mailCellNew.GetComponent<MailCell>();
        if (mcCompoentNew == null)
        {
            Debug.LogError("spawn mail cell failed!");
            Destroy(mailCellNew);
            return null;
        }
        // Gives the cell a back reference to this panel.
        mcCompoentNew.mp = this;
        return mcCompoentNew;
    }

    void Start ()
    {
        initialize();
        // initialize has already built the list; the unread check then runs on the shared instance
        // before the labels get their localized text.
        instance.checkUnreadMail();
        m_Title.text = Global.GetErrorString("28022");
        m_Empty.text = Global.GetErrorString("28024");
    }

    void Update()
    {

    }
}
