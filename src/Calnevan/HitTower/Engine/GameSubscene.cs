/*
 * Runs one round of the tower game. A queue holds the block column, and a tap matching the bottom
 * block's color scores a point, removes that block, refills the top from a pooled stack and pushes
 * the timer bar back up. The bar starts falling on the first tap, faster every 30 points. Reaching
 * the bar's floor, or tapping a wrong color, sets m_IsDead and plays ending animations; it then
 * saves tap counts and score, and the score screen opens when the animation finishes. Blocks
 * return to the pool only through their BlockDie event. In the occasional music mode each hit also
 * plays the next chord from a text resource.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnevan.HitTower.Data;
using Calnevan.Sound;

namespace Calnevan.HitTower.Engine
{
    public class GameSubscene : SubSceneObject
    {
        /// <summary>
        /// Splits the note file on either line-break character; with RemoveEmptyEntries a CRLF pair
        /// yields no blank line between chords.
        /// </summary>
        private char[] DELIMITER = new char[] { '\r', '\n' };
        
        /// <summary>
        /// Semitone offsets of the natural notes within an octave, C at 0; sharps and flats in
        /// ReadNoteData move these by one.
        /// </summary>
        private const float C = 0.0f;
        private const float D = 2.0f;
        private const float E = 4.0f;
        private const float F = 5.0f;
        private const float G = 7.0f;
        private const float A = 9.0f;
        private const float B = 11.0f;
        /// <summary>
        /// Subtracted in PlaySound, so every note is raised four semitones: C with no octave shift
        /// plays at pitch 2^(4/12), about 1.26.
        /// </summary>
        private const float TRANSPOSE = -4.0f;
        
        /// <summary>
        /// Eight blocks show at once, spaced 220 units from y -80 up to 1460, which equals
        /// BLOCK_DROP_HEIGHT; the pool holds two more so a new block can be taken before hit blocks
        /// report BlockDie.
        /// </summary>
        private const int QUEUE_SIZE = 8;
        private const int POOL_SIZE = 10;
        /// <summary>
        /// Every 30th point makes the timer fall 4 units per second faster: -130 becomes -134 at
        /// score 30 and -138 at 60.
        /// </summary>
        private const int INCREASE_SPEED_SCORE = 30;
        
        private const float INCREASE_SPEED = -4.0f;
        /// <summary>
        /// Floor of the timer bar's y; CheckTimer ends the game at or below it, and UpdateTimerBar
        /// stops moving the bar there.
        /// </summary>
        private const float TIMER_BAR_Y_MIN = -990;
        
        private const int MUSIC_MODE_RANGE = 100;
        private const int MUSIC_MODE_TARGET = 5;
        
        public AudioClip m_GameStartSound;
        public GameObject m_Block = null;
        
        private static Vector2 BLOCK_DROP_HEIGHT = new Vector2(0.0f, 1460.0f);
        
        /// <summary>
        /// Units per second the timer bar falls while the game runs; grows more negative with
        /// score.
        /// </summary>
        private float m_TimerDecreasingSpeed = -130.0f;
        /// <summary>
        /// Units the bar rises on each correct hit, clamped at 0, the full position.
        /// </summary>
        private float m_TimerIncreasingSpeed = 40.0f;
        
        /// <summary>
        /// One source per simultaneous note of a chord; note i plays on source i, so no chord in
        /// the note data may have more notes than this array has entries.
        /// </summary>
        public AudioSource[] m_AudioSourceList = null;
        private List<KeySoundInfo> m_KeySoundInfoList;
        private int m_CurrentIndex = 0;
        
        private Queue<DroppableBlock> m_DroppableBlocksQueue;
        private Stack<DroppableBlock> m_DroppableBlocksInactiveStack;
        private int m_ColorRange = 0;
        private UILabel m_ScoreLabel;
        private int m_Score = 0;
        
        private TimerBar m_TimerBar = null;
        /// <summary>
        /// Mirrors the bar's position; it starts at -498, so with no hits the bar reaches the floor
        /// about (990 - 498) / 130, roughly 3.8 seconds, after the first tap.
        /// </summary>
        private Vector2 m_TimerBarPos = new Vector2(0, -498.0f);
        
        /// <summary>
        /// Set on the first tap and cleared at the end, so the timer neither runs before play
        /// starts nor fires CheckTimer again after the end.
        /// </summary>
        private bool m_GameRunning = false;
        private bool m_IsDead = false;
        
        PokingChick m_Chick = null;
        
        private bool m_Pause = false;
        
        private bool m_MusicMode = false;
        
        /// <summary>
        /// Taps per color, indexed by BlockColor, handed to GameDataHolder when the game ends.
        /// </summary>
        private int[] m_ColorTapCount;
        
        private void Start()
        {
            // With music on, MUSIC_MODE_TARGET games in MUSIC_MODE_RANGE play the NoteData tune, one
            // chord a line, on right taps.
            m_MusicMode = SoundConfiguration.IsMusicEnabled && Random.Range(0, MUSIC_MODE_RANGE) < MUSIC_MODE_TARGET;
            if (m_MusicMode)
            {
                m_KeySoundInfoList = new List<KeySoundInfo>();
                TextAsset noteData = Resources.Load("Text/NoteData") as TextAsset;
                foreach (string line in noteData.text.Split(DELIMITER, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    ReadNoteData(line.Split(','));
                }
            }

            // GenerateBlock picks colors from 0 to this value inclusive, so a difficulty with
            // numeric value n gives n + 1 colors.
            m_ColorRange = (int) GameDataHolder.GetInstance().GameDifficulty;

            m_DroppableBlocksQueue = new Queue<DroppableBlock>();
            m_DroppableBlocksInactiveStack = new Stack<DroppableBlock>();

            // Each pooled block reports BlockDie to ReuseBlock, the only path back into the
            // inactive stack.
            for (int i = 0; i < POOL_SIZE; i++)
            {
                GameObject go = NGUITools.AddChild(this.gameObject, this.m_Block);
                DroppableBlock script = go.GetComponent<DroppableBlock>();
                script.BlockDie += new DroppableBlock.BlockDieHandler(ReuseBlock);
                m_DroppableBlocksInactiveStack.Push(script);
            }

            EnableController(GameDataHolder.GetInstance().GameDifficulty);

            m_ScoreLabel = GetChildGameObject("ScoreLabel").GetComponent<UILabel>();
            m_TimerBar = GetChildGameObject("TimerBar").GetComponent<TimerBar>();
            m_Chick = gameObject.GetComponentInChildren<PokingChick>();
            
            // Lays the starting column out bottom-up at -80, 140, and so on up to 1460; the queue
            // head is the bottom block the player must match.
            float blockY = -80;
            
            for (int i = 0; i < QUEUE_SIZE; i++)
            {
                GenerateBlock(new Vector2(0f, blockY));
                blockY += 220f;
            }

            m_ColorTapCount = new int[(int) BlockColor.NR_OF_COLOR];
        }

        /// <summary>
        /// Parses one line of comma-separated pairs, a note name followed by its octave shift, into
        /// one chord. A trailing '#' adds a semitone and a lowercase 'b' removes one, so "F#" gives
        /// 6 and "Bb" gives 10. A name starting with none of the seven letters stays 0. A missing
        /// or non-numeric octave field makes the index or int.Parse throw.
        /// </summary>
        private void ReadNoteData(string[] noteData)
        {
            KeySoundInfo keySoundInfo = new KeySoundInfo();
            
            for (int i = 0; i < noteData.Length; i += 2)
            {
                string noteString = noteData[i];

                float note = 0.0f;
                if (noteString.StartsWith("C"))
                {
                    note = C;
                }
                else if(noteString.StartsWith("D"))
                {
                    note = D;
                }
                else if(noteString.StartsWith("E"))
                {
                    note = E;
                }
                else if (noteString.StartsWith("F"))
                {
                    note = F;
                }
                else if(noteString.StartsWith("G"))
                {
                    note = G;
                }
                else if(noteString.StartsWith("A"))
                {
                    note = A;
                }
                else if(noteString.StartsWith("B"))
                {
                    note = B;
                }

                if (noteString.EndsWith("#"))
                {
                    note += 1.0f;
                }
                else if (noteString.Contains("b"))
                {
                    note -= 1.0f;
                }

                int octaveShift = int.Parse(noteData[i + 1]);

                keySoundInfo.AddNote(note, octaveShift);
            }

            m_KeySoundInfoList.Add(keySoundInfo);
        }
        
        /// <summary>
        /// Plays the chord at m_CurrentIndex and advances it, wrapping to the first chord once the
        /// list is used up, so the tune loops for as long as hits continue.
        /// </summary>
        private void PlayNextKey()
        {
            if (m_CurrentIndex >= m_KeySoundInfoList.Count)
            {
                m_CurrentIndex = 0;
            }

            KeySoundInfo keySoundInfo = m_KeySoundInfoList[m_CurrentIndex];
            
            for (int i = 0, n = keySoundInfo.NumberOfNotes; i < n; i++)
            {
                float pitchLevel = keySoundInfo.GetPitch(i);
                int octaveShift = keySoundInfo.GetNumberOfOctaveShifted(i);
                PlaySound(i, pitchLevel, octaveShift);
            }

            m_CurrentIndex++;
        }

        private void PlaySound(int channel, float pitchLevel, int octaveShift)
        {
            AudioSource audioSource = m_AudioSourceList[channel];
            // Converts semitones to a playback-rate factor with 2^(n/12): note A (9) one octave
            // down gives (9 + 4 - 12) / 12, a factor of about 1.06.
            audioSource.pitch = Mathf.Pow(2.0f, (pitchLevel - TRANSPOSE + (octaveShift*12.0f)) / 12.0f);
            audioSource.volume = NGUITools.soundVolume;
            audioSource.Play();
        }

        /// <summary>
        /// On a single new touch, casts a zero-length 2D ray at the touched world point and
        /// dispatches on the hit collider's object name to the matching color handler; multi-touch
        /// frames are ignored.
        /// </summary>
        private void Update()
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    foreach (Touch touch in Input.touches)
                    {
                        RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                        if (ray.collider != null)
                        {
                            switch (ray.collider.transform.name)
                            {
                                case "Button_Red":
                                    OnRedButtonClicked();
                                    break;
            
                                case "Button_Blue":
                                    OnBlueButtonClicked();
                                    break;
            
                                case "Button_Yellow":
                                    OnYellowButtonClicked();
                                    break;
            
                                case "Button_Green":
                                    OnGreenButtonClicked();
                                    break;
            
                                case "Button_Orange":
                                    OnOrangeButtonClicked();
                                    break;
            
                                case "Button_Purple":
                                    OnPurpleButtonClicked();
                                    break;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The bar drains only between the first tap and the end of the game, and not while paused;
        /// the drain is scaled by step time, so the speeds are per second.
        /// </summary>
        private void FixedUpdate()
        {
            if (m_GameRunning && !m_Pause)
            {
                UpdateTimerBar(m_TimerDecreasingSpeed * Time.deltaTime);
                CheckTimer();
            }
        }

        /// <summary>
        /// Freezes game time while the application is paused and restores normal speed on resume.
        /// </summary>
        private void OnApplicationPause(bool isPause)
        {
            this.m_Pause = isPause;
            
            if (isPause)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
        
        private void CheckTimer()
        {
            if (m_TimerBarPos.y <= TIMER_BAR_Y_MIN)
            {
                m_IsDead = true;
                // The bottom block is removed from the queue here; later taps are ignored once
                // m_IsDead is set.
                OnTimerUp(m_DroppableBlocksQueue.Dequeue());
            }
        }

        /// <summary>
        /// Moves the bar by relativePosition only while it is above the floor and not above 0,
        /// clamping upward moves at 0; once at the floor the bar stays put and CheckTimer ends the
        /// game.
        /// </summary>
        private void UpdateTimerBar(float relativePosition)
        {
            if ((m_TimerBarPos.y <= 0) && (m_TimerBarPos.y > TIMER_BAR_Y_MIN))
            {
                Vector2 position = new Vector2(0.0f, m_TimerBarPos.y + relativePosition);

                if (position.y > 0)
                {
                    position = Vector2.zero;
                }
                
                m_TimerBar.SetBarPosition(position);
                m_TimerBarPos = position;
            }
        }

        /// <summary>
        /// Takes a block from the inactive stack, gives it a random color and a position, and
        /// appends it to the top of the queue; Stack.Pop throws when empty, so blocks must come
        /// back through ReuseBlock as fast as they are used.
        /// </summary>
        private void GenerateBlock(Vector2 position)
        {
            DroppableBlock block = m_DroppableBlocksInactiveStack.Pop();
            BlockColor color = (BlockColor) Random.Range(0, m_ColorRange + 1);
            block.AssignProperties(color);
            block.transform.localPosition = position;
            block.gameObject.SetActive(true);
            m_DroppableBlocksQueue.Enqueue(block);
        }

        public void OnRedButtonClicked()
        {
            // A tap after death or on an empty queue is neither checked nor counted; the
            // wrong-color tap that ends a game still adds to m_ColorTapCount.
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.RED);
                m_ColorTapCount[(int) BlockColor.RED]++;
            }
        }

        public void OnGreenButtonClicked()
        {
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.GREEN);
                m_ColorTapCount[(int) BlockColor.GREEN]++;
            }
        }

        public void OnBlueButtonClicked()
        {
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.BLUE);
                m_ColorTapCount[(int) BlockColor.BLUE]++;
            }
        }

        public void OnYellowButtonClicked()
        {
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.YELLOW);
                m_ColorTapCount[(int) BlockColor.YELLOW]++;
            }
        }
        
        public void OnOrangeButtonClicked()
        {
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.ORANGE);
                m_ColorTapCount[(int) BlockColor.ORANGE]++;
            }
        }

        public void OnPurpleButtonClicked()
        {
            if (m_DroppableBlocksQueue.Count > 0 && !m_IsDead)
            {
                OnClickCheck(BlockColor.PURPLE);
                m_ColorTapCount[(int) BlockColor.PURPLE]++;
            }
        }

        /// <summary>
        /// Plays the start sound and completes entry at once, with no entry animation.
        /// </summary>
        public override void OnEnterSubScene()
        {
            NGUITools.PlaySound(m_GameStartSound);
            OnEnterSubSceneDone();
        }
        
        public override void OnEnterSubSceneDone()
        {
            RaiseEnableSceneTransit();

            // Lets physics act on the chick's rigidbody, so the forces PokingChick applies at the
            // end of a game move it.
            m_Chick.GetComponent<Rigidbody>().isKinematic = false;
        }
        
        /// <summary>
        /// A correct tap scores, removes the bottom block, slides the rest down, refills the top
        /// and extends the timer; any other color ends the game with that block.
        /// </summary>
        private void OnClickCheck(BlockColor inputColor)
        {
            if (!m_IsDead)
            {
                m_GameRunning = true;
                DroppableBlock blockOnTop = m_DroppableBlocksQueue.Peek();
                if (blockOnTop.ColorType == inputColor)
                {
                    m_Score++;
                    SetScoreLabel(m_Score);
                    // Dequeued before UpdateQueuePosition, so the seven remaining blocks tween to
                    // slots -80 through 1240, and the block generated next fills the 1460 slot
                    // without a tween.
                    blockOnTop = m_DroppableBlocksQueue.Dequeue();
                    UpdateQueuePosition();
                
                    blockOnTop.PlayHitPositionTween();
                    
                    if (m_MusicMode)
                    {
                        this.PlayNextKey();
                    }
                    
                    m_Chick.PlayHeadTween();
                    GenerateBlock(BLOCK_DROP_HEIGHT);
                    UpdateTimerBar(m_TimerIncreasingSpeed);

                    // Checked after the increment, so the speed-up happens at 30, 60, 90 points
                    // and so on.
                    if (m_Score % INCREASE_SPEED_SCORE == 0)
                    {
                        m_TimerDecreasingSpeed += INCREASE_SPEED;    
                    }
                }
                else
                {
                    m_IsDead = true;
                    OnGameEnd(blockOnTop);
                }
            }
        }
        
        /// <summary>
        /// Tweens each queued block, head first, to a slot 220 units above the previous one,
        /// starting at -80.
        /// </summary>
        private void UpdateQueuePosition()
        {
            Vector3 position = new Vector3(0.0f, -80.0f, 0.0f);
            foreach (DroppableBlock block in m_DroppableBlocksQueue)
            {
                block.PlayDropPositionTween(position);
                position = new Vector2(0.0f, position.y + 220f);
            }
        }
        
        /// <summary>
        /// Activates the child named after the difficulty, for example "InputController_Hard"; a
        /// value outside the listed cases leaves the name as just the prefix.
        /// </summary>
        private void EnableController(Difficulty gameDifficulty)
        {
            string controllerName = "InputController_";
            switch (gameDifficulty)
            {
                case Difficulty.EASY:
                    controllerName += "Easy";
                    break;
                
                case Difficulty.NORMAL:
                    controllerName += "Normal";
                    break;
                
                case Difficulty.HARD:
                    controllerName += "Hard";
                    break;
                
                case Difficulty.HELL:
                    controllerName += "Hell";
                    break;
                
                case Difficulty.GHOST:
                    controllerName += "Ghost";
                    break;
                
                default:
                    break;
            }
            GetChildGameObject(controllerName).SetActive(true);
        }
        
        private void SetScoreLabel(float score)
        {
            m_ScoreLabel.text = m_Score.ToString();
        }

        /// <summary>
        /// Ends the game after a wrong tap: snaps the block to the bottom slot and plays its death
        /// tween with OnGameEndAnimationFinished as the finish callback. It also throws the chick
        /// and saves the tap counts and the score under the current difficulty.
        /// </summary>
        private void OnGameEnd(DroppableBlock lastBlock)
        {
            m_GameRunning = false;
            lastBlock.transform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
            lastBlock.PlayDiePositionTween(new EventDelegate(OnGameEndAnimationFinished));
            m_Chick.PlayDieTween();
            GameDataHolder.GetInstance().ColorTapCount = m_ColorTapCount;
            GameDataHolder.GetInstance().SubmitScore(GameDataHolder.GetInstance().GameDifficulty, m_Score);
        }
        
        /// <summary>
        /// Same end sequence as OnGameEnd, using the timer-up animations instead.
        /// </summary>
        private void OnTimerUp(DroppableBlock lastBlock)
        {
            m_GameRunning = false;
            lastBlock.transform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
            lastBlock.PlayTimerUpTween(new EventDelegate(OnGameEndAnimationFinished));
            m_Chick.PlayTimerUpTween();
            GameDataHolder.GetInstance().ColorTapCount = m_ColorTapCount;
            GameDataHolder.GetInstance().SubmitScore(GameDataHolder.GetInstance().GameDifficulty, m_Score);
        }

        /// <summary>
        /// Called when an ending animation finishes; moves to the score screen in result-screen
        /// transit mode.
        /// </summary>
        public void OnGameEndAnimationFinished()
        {
            OnExitSubSceneDone((int) SubsceneID.SCORE_SCREEN, (int)TransitMode.RESULT_SCREEN, true);
        }

        /// <summary>
        /// BlockDie handler: returns a finished block to the inactive stack for GenerateBlock to
        /// reuse.
        /// </summary>
        public void ReuseBlock(DroppableBlock block)
        {
            m_DroppableBlocksInactiveStack.Push(block);
        }
    }
}
