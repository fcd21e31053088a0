/*
 * Runs the tutorial sub-scene through three child stages, "Stage1" to "Stage3", that are shown one
 * at a time. While colour taps are off, each screen tap advances the visible chat bubble. Stage 3
 * is a practice round: ten pooled blocks are stacked in a red, red, blue pattern, and the player
 * taps the button matching the lowest block. Four correct taps end the practice; a wrong tap plays
 * the chick's death and OnRetry resets the round. Blocks move between an inactive stack and the
 * active queue. The last bubble sends the player to the main menu and destroys this scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnevan.HitTower.Engine;
using Calnevan.HitTower.Data;

public class TutorialSubSceneObject : SubSceneObject 
{
	/// <summary>
	/// Blocks in play, bottom to top; the front block is the one that must be matched.
	/// </summary>
	private Queue<DroppableBlock> m_DroppableBlocksQueue;
	/// <summary>
	/// Pool of blocks not in play, filled by AddBlocksToStage, EmptyQueueToStack and each BlockDie.
	/// </summary>
	private Stack<DroppableBlock> m_InactiveStack;
	public GameObject m_Block;
	public PokingChick m_Chick;
	
	public GameObject m_LeftFinger;
	public GameObject m_RightFinger;

	/// <summary>
	/// When true, taps are raycast at the colour buttons; when false, taps advance the chat
	/// bubbles.
	/// </summary>
	private bool m_AcceptColorTaps;
	/// <summary>
	/// Correct taps in the current attempt; it picks the finger hint and ends the practice at 4.
	/// </summary>
	private int m_NumberOfObstacleDestroyed;
	/// <summary>
	/// 0 until the first GoToStage call, so that call hides no stage.
	/// </summary>
	private int m_CurrentStage;
	// Use this for initialization
	void Start () 
	{
		m_DroppableBlocksQueue = new Queue<DroppableBlock>();
		m_InactiveStack = new Stack<DroppableBlock>();
	}

	/// <summary>
	/// Enters at once, with no animation of its own.
	/// </summary>
	public override void OnEnterSubScene ()
	{
		OnEnterSubSceneDone();
	}

	public override void OnEnterSubSceneDone ()
	{
		// Lets the manager accept scene requests again, then opens stage 1.
		RaiseEnableSceneTransit();
		GoToStage(1);
	}

	public override void OnExitSubScene (int sceneID, int transitMode, bool destroyCurrentScene)
	{
		OnExitSubSceneDone (sceneID, transitMode, destroyCurrentScene);
	}

	public override void OnExitScreenDestroy ()
	{
		base.OnExitScreenDestroy ();
	}

	/// <summary>
	/// Runs when the front block's death tween finishes. It pools every queued block, stops the
	/// chick and puts it back at (-365, -128.5) upright, and rebuilds the queue. It then clears the
	/// hit count and shows bubble 3a. Taps stay disabled until SingleTapScreen handles bubble 3a.
	/// </summary>
	public void OnRetry() 
	{
		EmptyQueueToStack();
		m_Chick.GetComponent<Rigidbody>().velocity = Vector3.zero;
		m_Chick.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_Chick.transform.localPosition = new Vector3(-365f, -128.5f, 0f);
		InitializeBlocks();
		m_NumberOfObstacleDestroyed = 0;
		GameObject stage = GetChildGameObject("Stage3");
		stage.transform.FindChild("ChatBubble3").gameObject.SetActive(false);
		stage.transform.FindChild("ChatBubble3a").gameObject.SetActive(true);

	}

	public void OnPlayButtonClick(){
		GoToStage (2);
	}
	
	public void OnEasyDifficultyButtonClick(){
		GoToStage (3);
	}

	/// <summary>
	/// Hides the current stage's root before showing the target. Stage 1 starts with its Play
	/// button disabled until the first bubble is tapped away. Stage 3 creates ten blocks and fills
	/// the queue before it is shown.
	/// </summary>
	private void GoToStage(int stageID){
		switch (m_CurrentStage) {
			case 1:
				GetChildGameObject("Stage1").SetActive(false);
				break;
			case 2:
				GetChildGameObject("Stage2").SetActive(false);
				break;	
			case 3:
				GetChildGameObject("Stage3").SetActive(false);
				break;
		} 

		switch (stageID) {
			case 1:{
				GameObject stageObj = GetChildGameObject("Stage1");
				stageObj.transform.FindChild("PlayButton").GetComponent<UIButton>().isEnabled = false;
				stageObj.transform.FindChild("ChatBubble1").gameObject.SetActive(true);
				stageObj.SetActive(true);
				break;
				}
			case 2:{
				GameObject stageObj = GetChildGameObject("Stage2");
				stageObj.SetActive(true);
				stageObj.transform.FindChild("ChatBubble1").gameObject.SetActive(true);
				break;
				}
			case 3:{
				GameObject stageObj = GetChildGameObject("Stage3");
				AddBlocksToStage();
				InitializeBlocks();
				stageObj.SetActive(true);
				stageObj.transform.FindChild("ChatBubble1").gameObject.SetActive(true);
				break;
				}
		} 
		
		m_CurrentStage = stageID;
	
	}


	private void AddBlocksToStage()
	{
		GameObject stage = GetChildGameObject("Stage3");
		// Ten blocks are created under Stage3, and each returns itself to the pool through
		// BlockDie.
		for (int i = 0; i < 10; i++) 
		{
			GameObject droppableObj = NGUITools.AddChild(stage, m_Block);
			DroppableBlock block = droppableObj.GetComponent<DroppableBlock>();
			block.BlockDie += OnBlockDie;
			m_InactiveStack.Push(block);
		}
	}

	/// <summary>
	/// A dead block only returns to the pool; it re-enters play when InitializeBlocks runs.
	/// </summary>
	private void OnBlockDie(DroppableBlock droppableBlock)
	{
		m_InactiveStack.Push(droppableBlock);
	}

	private void EmptyQueueToStack()
	{
		while (m_DroppableBlocksQueue.Count > 0) 
		{
			m_InactiveStack.Push(m_DroppableBlocksQueue.Dequeue());
		}
	}
	/// <summary>
	/// Pops every pooled block and colours it by index modulo 3. It places the blocks 220 units
	/// apart, starting at y = -80. With 10 blocks the colours run R, R, B, R, R, B, R, R, B, R at y
	/// = -80, 140, 360 … 1900, and the block at -80 is first in the queue.
	/// </summary>
	private void InitializeBlocks()
	{
		BlockColor[] pattern = new BlockColor[]{ BlockColor.RED, BlockColor.RED, BlockColor.BLUE };
		int spawnIndex = 0; 
		Vector3 dropPoint = new Vector3(0f, -80f, 0f);
		while (m_InactiveStack.Count > 0) 
		{
			DroppableBlock block = m_InactiveStack.Pop();
			block.gameObject.SetActive(true);
			block.AssignProperties(pattern[spawnIndex % 3]);
			spawnIndex++;
			block.transform.localPosition = dropPoint;
			m_DroppableBlocksQueue.Enqueue(block);
			dropPoint = new Vector2(0f, dropPoint.y + 220f); 
		}
	}

	/// <summary>
	/// After a dequeue, tweens every remaining block down one slot, so the new front moves from 140
	/// to -80.
	/// </summary>
	private void UpdateQueuePosition()
	{
		Vector3 blockPosition = new Vector3(0f, -80f, 0f);
		foreach(DroppableBlock block in m_DroppableBlocksQueue)
		{
			block.PlayDropPositionTween(blockPosition);
			blockPosition = new Vector2(0f, blockPosition.y + 220f); 
		}
	}


	/// <summary>
	/// Callers ensure the queue is not empty before Peek. On a match it counts the hit, removes the
	/// block, slides the rest down and plays the chick's head tween. Before the 4th hit it shows
	/// the next finger hint; on the 4th it stops colour taps and swaps bubble 3 for bubble 4. On a
	/// miss the block stays queued, so OnRetry pools it along with the rest.
	/// </summary>
	private void OnClickCheck(BlockColor inputColor)
	{
		DroppableBlock currentTopBlock = this.m_DroppableBlocksQueue.Peek();
		if (currentTopBlock.ColorType == inputColor)
		{
			m_NumberOfObstacleDestroyed++;
			currentTopBlock = this.m_DroppableBlocksQueue.Dequeue();
			
			UpdateQueuePosition();
            m_Chick.PlayHeadTween();
			if(m_NumberOfObstacleDestroyed<4){
			 	ShowFinger();
				currentTopBlock.PlayHitPositionTween();
			}else{
				currentTopBlock.PlayHitPositionTween();
				m_AcceptColorTaps = false;
				GameObject stage = GetChildGameObject("Stage3");
				stage.transform.FindChild("ChatBubble3").gameObject.SetActive(false);
				stage.transform.FindChild("ChatBubble4").gameObject.SetActive(true);
			}
		}
		else
		{
			m_LeftFinger.SetActive(false);
			m_RightFinger.SetActive(false);
			m_Chick.PlayDieTween();
			currentTopBlock.PlayDiePositionTween(new EventDelegate(OnRetry));
			m_AcceptColorTaps = false;
		}
	}

	void Update()
	{
        // Only a single touch in its Began phase counts. With touchCount at 1, the loop below runs
        // once.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (m_AcceptColorTaps == true)
                {
                    foreach (Touch touch in Input.touches)
                    {
                        // Casts a zero-length 2D ray at Input.mousePosition converted to world
                        // space; only colliders named Button_Red or Button_Blue respond.
                        RaycastHit2D raycastHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
                        if (raycastHit.collider != null)
                        {
                            switch (raycastHit.collider.transform.name)
                            {
                                case "Button_Red":
                                    OnRedButtonClicked();
                                    break;
                                case "Button_Blue":
                                    OnBlueButtonClicked();
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    SingleTapScreen();
                }
            }
        }
	}

	public void OnRedButtonClicked()
	{
		// Guards against Peek on an empty queue, which would throw InvalidOperationException.
		if (m_DroppableBlocksQueue.Count > 0) 
		{
			OnClickCheck(BlockColor.RED);
		}
	}
	
	public void OnBlueButtonClicked()
	{
		if (m_DroppableBlocksQueue.Count > 0) 
		{
			OnClickCheck(BlockColor.BLUE);
		}
	}

	/// <summary>
	/// Hits 0, 1 and 3 show the left finger and hit 2 the right one, in step with the first four
	/// colours R, R, B, R. From 4 hits on, neither finger changes.
	/// </summary>
	private void ShowFinger () {
		switch (m_NumberOfObstacleDestroyed) {
			case 0:{
				m_LeftFinger.SetActive(true);
				m_RightFinger.SetActive(false);	
				break;
				   }
			case 1:{
				m_LeftFinger.SetActive(true);
				m_RightFinger.SetActive(false);
				break;
				   }
			case 2:{
				m_LeftFinger.SetActive(false);
				m_RightFinger.SetActive(true);
				break;
				   }
			case 3:{
				m_LeftFinger.SetActive(true);
				m_RightFinger.SetActive(false);
				break;
				   }
		}
		
			
	}

	/// <summary>
	/// Each tap advances at most one bubble, and the else-if chain picks the first active one.
	/// Stage 2 has no case, so taps do nothing there. In stage 3, bubble 2 and bubble 3a both turn
	/// colour taps on. Bubbles 4 to 10 follow the practice round.
	/// </summary>
	private void SingleTapScreen (){
		switch(m_CurrentStage){
			case 1:{
				GameObject stage = GetChildGameObject("Stage1");
				if(stage.transform.FindChild("ChatBubble1").gameObject.activeSelf){
					stage.transform.FindChild("ChatBubble1").gameObject.SetActive(false);	
					stage.transform.FindChild("ChatBubble2").gameObject.SetActive(true);
					stage.transform.FindChild("Arrow").gameObject.SetActive(true);
					// The Play button becomes usable only after the first bubble has been
					// dismissed.
					stage.transform.FindChild("PlayButton").GetComponent<UIButton>().isEnabled = true;
				}
				break;
			}
			
			

			case 3:{
					GameObject stage3 = GetChildGameObject("Stage3");
					if(stage3.transform.FindChild("ChatBubble1").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble1").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble2").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble2").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble2").gameObject.SetActive(false);	
						stage3.transform.FindChild("ChatBubble3").gameObject.SetActive(true);
						m_AcceptColorTaps = true;
						ShowFinger();
					}else if(stage3.transform.FindChild("ChatBubble3a").gameObject.activeSelf){
						m_AcceptColorTaps = true;
						ShowFinger();
						stage3.transform.FindChild("ChatBubble3a").gameObject.SetActive(false);	
						stage3.transform.FindChild("ChatBubble3").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble4").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble4").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble5").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble5").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble5").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble6").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble6").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble6").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble7").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble7").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble7").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble8").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble8").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble8").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble9").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble9").gameObject.activeSelf){
						stage3.transform.FindChild("ChatBubble9").gameObject.SetActive(false);
						stage3.transform.FindChild("ChatBubble10").gameObject.SetActive(true);
					}else if(stage3.transform.FindChild("ChatBubble10").gameObject.activeSelf){
						// The last bubble marks the tutorial done and returns to the main menu,
						// destroying this scene.
						GameDataHolder.GetInstance().IsTutorialFinished = true;
						OnExitSubScene((int) SubsceneID.MAIN_MENU_SCREEN,SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE,true);
					}	
				break;
			}
		}
		
	}
}
