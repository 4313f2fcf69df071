/*
 * Drives two step-by-step overlays on NGUI buttons: a first-run sequence started by FirstBegin and
 * a quest sequence started by mianSecondComein. Each step k is set by per-step entries read at the
 * same index: stepnum[k] picks the button, showfocus raises it in a depth-5 UIPanel, showfinger
 * moves the hint panel onto it and turns it by fingerRot, and HintContents sets the label text.
 * Clicks wired by initBtn or initmainbtn undo the current step, advance the shared CurStep and set
 * up the next step. After the last step the overlay hides and a PlayerPrefs key is set to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideUIController : MonoBehaviour 
{
	public static GuideUIController instance;
	/// <summary>
	/// True while the first-run sequence is active; NextStep does nothing otherwise.
	/// </summary>
	public bool isfirst;
	
	public GameObject guideBG;
	public GameObject hintUIpanel;
	public GameObject contentObj;
	/// <summary>
	/// Shared by both sequences and set to 0 by each starter.
	/// </summary>
	int CurStep;
	
	public UILabel TextLabel;
	public Transform oldParent;
	public GameObject transUI;
	
	public List<UIEventListener> highlightBtns;
	/// <summary>
	/// Each entry is an index into highlightBtns; showfocus, showfinger, fingerRot and HintContents
	/// need at least stepnum.Count entries, since each is read at every CurStep below that count.
	/// </summary>
	public List<int> stepnum;
	
	public string[] HintContents;
	
	public bool[] showfinger;
	public bool[] showfocus;
	/// <summary>
	/// Each value picks a hintrotate entry, so it must be 0 to 3.
	/// </summary>
	public int[] fingerRot;

    //任务教学
    public bool QuestSecond;
    public List<UIEventListener> questhighlightBtns;
    public List<int> queststepnum;

    public string[] questHintContents;

    public bool[] questshowfinger;
    public bool[] questshowfocus;
    public int[] questfingerRot;

    /// <summary>
    /// Z rotations for the finger: index 0 none, 1 is 90°, 2 is 180°, 3 is 270°.
    /// </summary>
    Vector3 [] hintrotate = new Vector3[4]{ Vector3.zero, new Vector3(0, 0, 90), new Vector3(0, 0, 180), new Vector3(0, 0, 270) };
    
	void Awake()
	{
		if(instance == null)
			instance = this;        
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;

	}

    /// <summary>
    /// Call once, because each call adds another handler. Any button in the list then advances the
    /// sequence, not only the current step's button.
    /// </summary>
    public void initBtn()
    {
        for (int i = 0; i < highlightBtns.Count; i++)
        {
            highlightBtns[i].onClick += OnClickNextStep;
        }
    }

    public void initmainbtn()
    {
        for (int i = 0; i < questhighlightBtns.Count; i++)
        {
            questhighlightBtns[i].onClick += mainOnClickNextStep;
        }
    }
	
	public void OnClickNextStep(GameObject btn)
	{
		// Steps 0 and 3 advance at once; from any other step the advance waits 0.5 s through
		// Invoke by method name.
		if (CurStep == 0 || CurStep == 3)
            NextStep();

		else
			Invoke("NextStep", 0.5f);
	}
	
	public void NextStep()
	{
		// Ignored unless the first-run sequence is running, which also drops delayed calls that
		// arrive after it has ended.
		if(isfirst)
		{
			NGUITools.SetActive(guideBG, true);
			NGUITools.SetActive(transUI, false);
			
			// Undoes the current step's focus: its added UIPanel and any Rigidbody are destroyed,
			// then the button is deactivated and reactivated.
			if (showfocus[CurStep])
			{
				Destroy(highlightBtns[stepnum[CurStep]].gameObject.GetComponent<UIPanel>());
				Destroy(highlightBtns[stepnum[CurStep]].gameObject.GetComponent<Rigidbody>());
				NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, false);
				NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, true);
			}
			
			// Reaching stepnum.Count means the last step is done; e.g. with 5 steps, the click on
			// step 4 ends the sequence.
			CurStep ++;
			if (CurStep < stepnum.Count)
			{
				if (showfocus[CurStep])
				{
					UIPanel thepanel;
					thepanel = highlightBtns[stepnum[CurStep]].gameObject.AddComponent<UIPanel>();
					thepanel.depth = 5;
					NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, false);
					NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, true);
				}
				if (showfinger[CurStep])
				{
					hintUIpanel.transform.parent = highlightBtns[stepnum[CurStep]].transform;
					hintUIpanel.transform.localPosition = Vector3.zero;
					// e.g. fingerRot 2 gives hintrotate[2], a 180° turn about z.
					hintUIpanel.transform.rotation = Quaternion.Euler(hintrotate[fingerRot[CurStep]]);
					
				}
				else
				{
					hintUIpanel.transform.parent = oldParent;
					// Without a finger, the hint panel goes back under oldParent at local (2000,
					// 2000) and transUI is shown instead.
					hintUIpanel.transform.localPosition = new Vector3(2000, 2000, 0);
					NGUITools.SetActive(transUI, true);
				}
				// An empty string hides the text box instead of showing a blank label.
				if (HintContents[CurStep] != string.Empty)
				{
					
					NGUITools.SetActive(contentObj, true);
					TextLabel.text = HintContents[CurStep];
				}
				else
				{
					NGUITools.SetActive(contentObj, false);
				}
                // Reports the index of the step just reached; the quest sequence makes no such
                // call.
                Platform.flurryEvent_guide_first(CurStep);
			}
			else
			{
				isfirst = false;
				hintUIpanel.transform.parent = oldParent;
				hintUIpanel.transform.localPosition = new Vector3(2000, 2000, 0);
				ModeUIcontroller.instance.firsttime = 0;
				// Both the runtime field and the saved FirstTime key are set to 0 when the
				// sequence ends.
				PlayerPrefs.SetInt("FirstTime", 0);
				
				NGUITools.SetActive(hintUIpanel, false);
				NGUITools.SetActive(guideBG, false);
				NGUITools.SetActive(transUI, false);
			}
		}
		
	}
	
	public void FirstBegin()
	{
		// Before any step runs, the sale state is switched on and its start time is saved as
		// DateTime ticks text, both in memory and in PlayerPrefs.
		ModeUIcontroller.instance.isshowsale = 1;
		PlayerPrefs.SetInt("isshowsale",1);
		
		string nowsalestartTime;
		nowsalestartTime = System.DateTime.Now.Ticks.ToString();
		ModeUIcontroller.instance.salestarttime = nowsalestartTime;
		PlayerPrefs.SetString("salestarttime", nowsalestartTime);
		
		ModeUIcontroller.instance.saleappear();
		
		// With no steps only the sale part runs, and isfirst is left unchanged.
		if(stepnum.Count>0)
		{
			isfirst = true;
			NGUITools.SetActive(guideBG, true);
			NGUITools.SetActive(hintUIpanel, true);
			CurStep = 0;
			// Sets up step 0 the same way NextStep sets up later steps, except that a finger-less
			// step parks the hint panel at (1000, 1000).
			if (showfocus[CurStep])
			{
				UIPanel thepanel;
				thepanel = highlightBtns[stepnum[CurStep]].gameObject.AddComponent<UIPanel>();
				thepanel.depth = 5;
				NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, false);
				NGUITools.SetActive(highlightBtns[stepnum[CurStep]].gameObject, true);
			}
			if (showfinger[CurStep])
			{
				hintUIpanel.transform.parent = highlightBtns[stepnum[CurStep]].transform;
				hintUIpanel.transform.localPosition = Vector3.zero;
				hintUIpanel.transform.rotation = Quaternion.Euler(hintrotate[fingerRot[CurStep]]);
			}
			else
			{
				hintUIpanel.transform.parent = oldParent;
				hintUIpanel.transform.localPosition = new Vector3(1000, 1000, 0);
				NGUITools.SetActive(transUI, true);
			}
			if (HintContents[CurStep] != string.Empty)
			{
				
				NGUITools.SetActive(contentObj, true);
				TextLabel.text = HintContents[CurStep];
			}
			else
			{
				NGUITools.SetActive(contentObj, false);
			}
		}
	}
    //任务教学
    public void mainOnClickNextStep(GameObject btn)
    {
        // Same flow as NextStep over the quest lists, but every click advances at once and no step
        // is reported.
        if (QuestSecond)
        {
            NGUITools.SetActive(guideBG, true);
            NGUITools.SetActive(transUI, false);

            if (questshowfocus[CurStep])
            {
                Destroy(questhighlightBtns[queststepnum[CurStep]].gameObject.GetComponent<UIPanel>());
                Destroy(questhighlightBtns[queststepnum[CurStep]].gameObject.GetComponent<Rigidbody>());
                NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, false);
                NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, true);
            }

            CurStep++;
            if (CurStep < queststepnum.Count)
            {
                if (questshowfocus[CurStep])
                {
                    UIPanel thepanel;
                    thepanel = questhighlightBtns[queststepnum[CurStep]].gameObject.AddComponent<UIPanel>();
                    thepanel.depth = 5;
                    NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, false);
                    NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, true);
                }
                if (questshowfinger[CurStep])
                {
                    hintUIpanel.transform.parent = questhighlightBtns[queststepnum[CurStep]].transform;
                    hintUIpanel.transform.localPosition = Vector3.zero;
                    hintUIpanel.transform.rotation = Quaternion.Euler(hintrotate[questfingerRot[CurStep]]);

                }
                else
                {
                    hintUIpanel.transform.parent = oldParent;
                    hintUIpanel.transform.localPosition = new Vector3(1000, 1000, 0);
                    NGUITools.SetActive(transUI, true);
                }
                if (questHintContents[CurStep] != string.Empty)
                {

                    NGUITools.SetActive(contentObj, true);
                    TextLabel.text = questHintContents[CurStep];
                }
                else
                {
                    NGUITools.SetActive(contentObj, false);
                }
            }
            else
            {
                QuestSecond = false;
                hintUIpanel.transform.parent = oldParent;
                hintUIpanel.transform.localPosition = new Vector3(1000, 1000, 0);
                NGUITools.SetActive(hintUIpanel, false);
                NGUITools.SetActive(guideBG, false);
                NGUITools.SetActive(transUI, false);
                // On finishing, mainsecond is zeroed both in memory and in PlayerPrefs.
                ModeUIcontroller.instance.mainsecon = 0;
                PlayerPrefs.SetInt("mainsecond", 0);
            }
        }
        
    }

    public void mianSecondComein()
    {
        // Returns early while either sequence is running, since both use CurStep.
        if (isfirst || QuestSecond)
            return;
        // An empty quest step list skips the quest tutorial.
        if (queststepnum.Count > 0)
        {
            QuestSecond = true;
            NGUITools.SetActive(guideBG, true);
            NGUITools.SetActive(hintUIpanel, true);
            CurStep = 0;
            if (questshowfocus[CurStep])
            {
                UIPanel thepanel;
                thepanel = questhighlightBtns[queststepnum[CurStep]].gameObject.AddComponent<UIPanel>();
                thepanel.depth = 5;
                NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, false);
                NGUITools.SetActive(questhighlightBtns[queststepnum[CurStep]].gameObject, true);
            }
            if (questshowfinger[CurStep])
            {
                hintUIpanel.transform.parent = questhighlightBtns[queststepnum[CurStep]].transform;
                hintUIpanel.transform.localPosition = Vector3.zero;
                hintUIpanel.transform.rotation = Quaternion.Euler(hintrotate[questfingerRot[CurStep]]);
            }
            else
            {
                hintUIpanel.transform.parent = oldParent;
                hintUIpanel.transform.localPosition = new Vector3(1000, 1000, 0);
                NGUITools.SetActive(transUI, true);
            }
            if (questHintContents[CurStep] != string.Empty)
            {

                NGUITools.SetActive(contentObj, true);
                TextLabel.text = questHintContents[CurStep];
            }
            else
            {
                NGUITools.SetActive(contentObj, false);
            }
        }
    }
}
