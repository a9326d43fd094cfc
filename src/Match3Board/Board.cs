/*
 * Runs a match-three board as a Unity component: Start reads a level XML into a grid of BoardTab
 * cells (Tabs, indexed [column, row]), draws edge borders, marks spawn cells and fills them with
 * tokens. While Status is bsPlaying, Update reads mouse or touch input, starts falls through
 * VerificaQuedas, resolves swap-mode matches, shows a hint after idle time and ends the level once
 * Objectives report completion. FixedUpdate animates a 90-degree turn requested by RotateLeft or
 * RotateRight, then rewrites Tabs and swaps the column and row counts so the grid data matches the
 * new orientation. Many methods reach shared state through the static board field, Main.main and
 * LevelInterface.instance. Within this class, only StartGame sets Status to bsPlaying.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using System.Xml;
using UnityEngine.Analytics;

namespace Match3Board
{
    public class Board : MonoBehaviour
    {
        #region Variaveis

        /// <summary>
        /// Static handle that Awake points at the most recently awakened Board; Update,
        /// CheckFingers and CheckTouch read MatchMode, Info, Statistics and the selection lists
        /// through it.
        /// </summary>
        public static Board board;

        /// <summary>
        /// Names from the level's usabletoken elements, appended by LoadLevel after Awake has
        /// replaced the list with an empty one.
        /// </summary>
        public List<string> AvailableTokens;
        /// <summary>
        /// Camera that turns mouse and touch positions into rays for the token raycasts.
        /// </summary>
        public Camera BoardCamera;
        public BoardConfiguration Configuration;
        public GameObject Foco;
        public BoardInfo Info;
        /// <summary>
        /// Set to 0.2 when a turn finishes and counted down by ControlRotation on each fixed step.
        /// </summary>
        public float LastRotationTickCount = 0;

        public BoardObjectives Objectives;
        /// <summary>
        /// NoRotate while idle; RotateLeft or RotateRight from the rotation methods until
        /// ControlRotation reaches desiredRotation and resets it.
        /// </summary>
        public RotatingStatus Rotating = RotatingStatus.NoRotate;
        /// <summary>
        /// Degrees per second for the turn animation; at 150 a 90-degree turn takes 0.6 seconds.
        /// </summary>
        public float RotationSpeed = 150;
        public BoardStatistics Statistics;
        /// <summary>
        /// Only bsPlaying lets Update and FixedUpdate handle input, falls and rotation; Update sets
        /// bsCompleted once the objectives are met.
        /// </summary>
        public BoardStatus Status;
        public bool SpawnActive = true;
        /// <summary>
        /// Seconds during which PodeRotacionar returns false; every dropped token sets it to 1 and
        /// ControlRotation counts it down.
        /// </summary>
        public float TimeBloqueiaRotacao = 0;
        /// <summary>
        /// Token under the cursor, or the token under a lifted finger when a power-up is used; in
        /// pop mode it also drives the preview selection.
        /// </summary>
        public Token TokenEmFoco;
        /// <summary>
        /// Token last touched by the mouse or the first finger, passed by reference into the Token
        /// touch handlers, which can replace it.
        /// </summary>
        public Token TokenTouch1;
        public Token TokenTouch2;

        /// <summary>
        /// Chain or pop selection for the mouse or first finger; the second list serves a second
        /// finger, only in two-player mode. Both are cleared when a turn starts.
        /// </summary>
        public List<Token> TokensSelecionados1 = new List<Token>();
        public List<Token> TokensSelecionados2 = new List<Token>();
        public float AparecendoSpeed = 8;
        public string _Background;

        private Token _tokenSelecionado;
        /// <summary>
        /// Transform stored in Awake.
        /// </summary>
        public Transform cachedTransform;

        /// <summary>
        /// Serialized, but Awake overwrites it with mmToChoose, so an inspector value does not
        /// carry into play.
        /// </summary>
        [SerializeField]
        private Match3Board.MatchMode _matchMode = Match3Board.MatchMode.mmToChoose;

        /// <summary>
        /// Current z angle in degrees during a turn; set back to zero once the turn completes.
        /// </summary>
        public Vector3 currentRotation = new Vector3(0, 0, 0);

        /// <summary>
        /// Target z angle, 90 degrees below or above currentRotation as set by RotateLeft or
        /// RotateRight.
        /// </summary>
        public Vector3 desiredRotation;

        /// <summary>
        /// Sized TotalColunas by TotalLinhas; cells with no tab element in the level file stay
        /// null, and each finished quarter turn replaces the array with one of swapped size.
        /// </summary>
        public BoardTab[,] Tabs { get; set; }

        /// <summary>
        /// Seconds since the last automatic hint, counted only while playing; once past 10, Update
        /// shows a hint and resets it.
        /// </summary>
        public float HintTickCount = 0;

        public GameObject[] taskButtons;

        public bool NeedCheckQuedas = true;

        public string Background
        {
            get { return _Background; }
            set
            {
                _Background = value;
            }
        }

        /// <summary>
        /// Every assignment, including null, plays the click sound, so Update clearing the
        /// selection also plays it.
        /// </summary>
        public Token TokenSelecionado
        {
            get { return _tokenSelecionado; }
            set
            {
                _tokenSelecionado = value;
                SoundManager.PlaySFX(SoundManager.Load("sfx-token-click"));
            }
        }

        /// <summary>
        /// The setter copies the mode into the player data; Awake writes the backing field
        /// directly, so no copy happens there.
        /// </summary>
        public MatchMode MatchMode
        {
            get
            {
                return _matchMode;
            }
            set
            {
                _matchMode = value;
                Main.main.player.MatchMode = _matchMode;
            }
        }

        #endregion

        #region Base

        /// <summary>
        /// Runs before Start, so LoadLevel can rely on AvailableTokens and Statistics being freshly
        /// created.
        /// </summary>
        public void Awake()
        {
            board = this;
            AvailableTokens = new List<string>();
            Statistics = new BoardStatistics();
            Rotating = RotatingStatus.NoRotate;
            cachedTransform = transform;
            _matchMode = Match3Board.MatchMode.mmToChoose;
        }

        /// <summary>
        /// The ShakeDetection component must be on the same object, or GetComponent returns null
        /// and the subscription throws; the matching removal in OnDisable keeps repeated enable
        /// cycles from adding Shuffle twice.
        /// </summary>
        public void OnEnable()
        {
            GetComponent<ShakeDetection>().OnShake += Shuffle;
        }

        public void OnDisable()
        {
            GetComponent<ShakeDetection>().OnShake -= Shuffle;
        }

        private void Start()
        {
            // Empties the static token list before the level loads, so ShowHint, which walks
            // Token.TokenList, only sees tokens added after this point.
            Token.TokenList.Clear();
            // The player's level number becomes the resource name, so level 5 loads Levels/5.
            LoadLevel(Main.main.player.Level.ToString());
            // The level number is part of the event name, e.g. LevelStarted5, with the saved total
            // play time as its one parameter.
            Analytics.CustomEvent("LevelStarted"+Main.main.player.Level, new Dictionary<string, object>
                {
                    { "TimePlaying", Main.main.SaveData.Statistics.TimePlayed },
                });
        }

        public bool NeedCheckCombinations = false;
        public float ParadoTickCount = 0;
        private void Update()
        {
            // In cheat mode, holding h calls ShowHint on every frame it is held, apart from the
            // idle timer.
            if(Main.main.MainConfig.CheatMode)
                if (Input.GetKey("h"))
                {
                    ShowHint();
                }
            // The hint fires on the first frame HintTickCount passes 10 seconds, then the count
            // restarts from zero.
            if ( isPlaying() )
            {
                HintTickCount += Time.deltaTime;
                ParadoTickCount += Time.deltaTime;
                CheckFingers();
                if (HintTickCount > 10)
                {
                    ShowHint();
                    HintTickCount = 0;
                }
            }
            
            if ( isPlaying() )
            {
                // Falls are started before matches are looked for in the same frame.
                VerificaQuedas();
                // Only swap mode resolves matches each frame here; chain mode commits a selection
                // when the mouse button or finger is released.
                if(board.MatchMode == Match3Board.MatchMode.mmSwap)
                {
                    VerificaCombinadosCom();
                    NeedCheckCombinations = false;
                }
                // Drops the selection once its token can no longer be focused.
                if ( TokenSelecionado != null )
                    if ( !TokenSelecionado.PodeFocar(true) )
                        TokenSelecionado = null;

                // Runs once: setting bsCompleted makes isPlaying false, so later frames skip this
                // block. Glows are hidden first, then the end sequence starts and the saved level
                // number goes up by one.
                if (Objectives.Completed())
                {
                    BoardTab[,] tabs = board.Tabs;
                    // Dimension 0 is columns and dimension 1 is rows, matching the [column, row]
                    // layout.
                    var coluna = tabs.GetLength(0);
                    var linha = tabs.GetLength(1);
                    for (int i = 0; i < coluna; i++)
                    {
                        for (int k = 0; k < linha; k++)
                        {
                            var tab = tabs[i, k];                            
                            tab.HideGlow();    
                        }
                    }

                    LevelCompleted();
            		Status = BoardStatus.bsCompleted;
                    Main.main.SaveData.player.Level++;
                }
            }
        }

        private void FixedUpdate()
        {
            // Objectives update on every fixed step whatever the Status; the turn animation runs
            // only while playing.
            Objectives.Update();
            if ( isPlaying() )
                ControlRotation();
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// ray, hit and TouchedToken are scratch fields shared by CheckFingers and CheckTouch.
        /// </summary>
        [Header("Touch")]
        Ray ray;
        RaycastHit hit;

        Token TouchedToken;
        /// <summary>
        /// Mouse position at the last drag step; only the drag branch updates it, so the hover
        /// branch compares against that position.
        /// </summary>
        Vector3 LastMousePosition;

        /// <summary>
        /// Touches go through CheckTouch per finger, and the mouse is read only when no finger is
        /// down. Press, drag, release and hover are branches of one if-else chain, so at most one
        /// of them runs per frame.
        /// </summary>
        public void CheckFingers()
        {
            Input.simulateMouseWithTouches = true;
            // In challenge mode input stops once moves run out, e.g. TotalMovimentos 20 and
            // Movements 20 give 0 and the method returns.
            if(Main.main.player.GameMode == GameMode.gmChallenge)
            {
                if(board.Info.TotalMovimentos - board.Statistics.Movements <= 0)
                {
                    return;
                }
            }

            // The first finger is always read; the second only in two-player mode, with its own
            // token slot and selection list.
            if ( Input.touchCount > 0 )
                CheckTouch(0, ref TokenTouch1, ref TokensSelecionados1);

            if ( Main.main.SaveData.TwoPlayerMode && Input.touchCount > 1 )
                CheckTouch(1, ref TokenTouch2, ref TokensSelecionados2);

            if ( Input.touchCount == 0 )
            {
                if ( Input.GetMouseButtonDown(0) )
                {
                    // Press: the hit token starts a new touch and can replace TokenTouch1 and the
                    // selection list through the ref parameters.
                    ray = BoardCamera.ScreenPointToRay(Input.mousePosition);
                    if ( Physics.Raycast(ray, out hit) )
                    {
                        if ( hit.transform.CompareTag("Token") )
                        {
                            TouchedToken = hit.transform.GetComponent<Token>();
                            TouchedToken.OnTokenTouch(ref TokenTouch1, ref TokensSelecionados1);
                        }
                    }
                }
                else
                if ( Input.GetMouseButton(0) && LastMousePosition != Input.mousePosition )
                {
                    // Drag: runs only after the pointer moved, and offers a token other than
                    // TokenTouch1 to the selection through OnTokenTouchEnter.
                    LastMousePosition = Input.mousePosition;
                    ray = BoardCamera.ScreenPointToRay(Input.mousePosition);
                    if ( Physics.Raycast(ray, out hit) )
                    {
                        if ( hit.transform.CompareTag("Token") )
                        {
                            TouchedToken = hit.transform.GetComponent<Token>();
                            if ( TouchedToken != TokenTouch1 )
                                TouchedToken.OnTokenTouchEnter(ref TokenTouch1, ref TokensSelecionados1);
                        }
                    }
                }
                else
                    if ( Input.GetMouseButtonUp(0) )
                    {
                        // Release in chain mode with three or more selected: the last token in the
                        // list gets the whole list as its combination, its TempoParado is zeroed,
                        // it carries out the combination and one move is counted. With fewer than
                        // three nothing happens and the list stays as it is.
                        if ( board.MatchMode == Match3Board.MatchMode.mmChain )
                            if ( TokensSelecionados1.Count >= 3 )
                            {
                                TokensSelecionados1[TokensSelecionados1.Count - 1].CombinandoCom.AddRange(TokensSelecionados1);
                                TokensSelecionados1[TokensSelecionados1.Count - 1].TempoParado = 0;
                                TokensSelecionados1[TokensSelecionados1.Count - 1].FazCombinacao();
                                NeedCheckQuedas = true;
                                Statistics.Movements++;
                                TokensSelecionados1.Clear();
                            }
                    }
                    else 
                if ( LastMousePosition != Input.mousePosition )
                {
                    // Hover with no button: a token is only taken when it differs from
                    // TokenEmFoco.
                    ray = BoardCamera.ScreenPointToRay(Input.mousePosition);
                    if ( Physics.Raycast(ray, out hit) )
                        if ( hit.transform.CompareTag("Token") )
                            if ( TokenEmFoco != hit.transform.GetComponent<Token>() )
                            {
                                // Pop mode previews the group under the cursor: neighbours are
                                // gathered unless the token is a bomb, is tweening or is blocked,
                                // and a group smaller than three is cleared, e.g. two matching
                                // tokens leave the list empty.
                                if (board.MatchMode == global::Match3Board.MatchMode.mmPop)
                                {
                                    TokenEmFoco = hit.transform.GetComponent<Token>();
                                    board.TokensSelecionados1.Clear();
                                    if (TokenEmFoco.Info.TipoToken != TipoToken.Bomb && 
                                        !DG.Tweening.DOTween.IsTweening(TokenEmFoco.transform) &&
                                        !TokenEmFoco.Blocked)
                                    {
                                        TokenEmFoco.SelecionaVizinhos(ref TokensSelecionados1);
                                    }
                                    if (TokensSelecionados1.Count < 3)
                                      TokensSelecionados1.Clear();
                                }
                                else
                                    TokenEmFoco = hit.transform.GetComponent<Token>();
                            }
                }
            }
        }

        /// <summary>
        /// Touch version of the mouse branches for one finger. The token slot and list come in by
        /// reference, so handlers that replace them update the caller's TokenTouch1/2 or
        /// TokensSelecionados1/2 fields. The phase checks are separate ifs, but a touch has one
        /// phase per frame.
        /// </summary>
        public void CheckTouch(int _Finger, ref Token _TokenTouch, ref List<Token> _TokenSelecionados)
        {
            if ( Input.GetTouch(_Finger).phase == TouchPhase.Began )
            {
                ray = BoardCamera.ScreenPointToRay(Input.GetTouch(_Finger).position);
                if ( Physics.Raycast(ray, out hit) )
                {
                    if ( hit.transform.CompareTag("Token") )
                    {
                        TouchedToken = hit.transform.GetComponent<Token>();
                        TouchedToken.OnTokenTouch(ref _TokenTouch, ref _TokenSelecionados);
                    }
                }
            }

            if ( Input.GetTouch(_Finger).phase == TouchPhase.Moved )
            {
                ray = BoardCamera.ScreenPointToRay(Input.GetTouch(_Finger).position);
                if ( Physics.Raycast(ray, out hit) )
                {
                    if ( hit.transform.CompareTag("Token") )
                    {
                        TouchedToken = hit.transform.GetComponent<Token>();
                        if ( TouchedToken != _TokenTouch )
                            TouchedToken.OnTokenTouchEnter(ref _TokenTouch, ref _TokenSelecionados);
                    }
                }
            }

            // On release, chain mode commits as the mouse release does; other modes use a selected
            // power-up on the token under the finger.
            if ( Input.GetTouch(_Finger).phase == TouchPhase.Ended )
            {
                if ( board.MatchMode == Match3Board.MatchMode.mmChain ) // Somente Chain
                {
                    if ( _TokenSelecionados.Count >= 3 )
                    {
                        _TokenSelecionados[_TokenSelecionados.Count - 1].
                            CombinandoCom.AddRange(_TokenSelecionados);
                        _TokenSelecionados[_TokenSelecionados.Count - 1].TempoParado = 0;
                        _TokenSelecionados[_TokenSelecionados.Count - 1].FazCombinacao();
                        board.NeedCheckQuedas = true;
                        board.Statistics.Movements++;
                        _TokenSelecionados.Clear();
                    }    
                }
                else
                {
                    // TokenEmFoco is set to the token under the lifted finger, then only Katana,
                    // Kunai and Dragon call UseSelectedPower; any other power type does nothing
                    // here.
                    if ( UsePowerUp.PoderSelecionado != null )
                    {
                        ray = BoardCamera.ScreenPointToRay(Input.GetTouch(_Finger).position);
                        if ( Physics.Raycast(ray, out hit) )
                        {
                            if ( hit.transform.CompareTag("Token") )
                            {
                                board.TokenEmFoco = hit.transform.GetComponent<Token>();
                                switch ( UsePowerUp.PoderSelecionado.PowerUp.PowerType )
                                {
                                    case PowerType.Katana:
                                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                                        break;
                                    case PowerType.Kunai:
                                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                                        break;
                                    case PowerType.Dragon:
                                        UsePowerUp.PoderSelecionado.UseSelectedPower();
                                        break;
                                }
                            }
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Tiles fade out, the top toolbar slides up 150 units and the task toolbar down 150 over 2
        /// seconds after a 1-second delay, both rotate buttons shrink to nothing, the music stops
        /// and the completion dialog is shown.
        /// </summary>
        private void LevelCompleted()
        {
            FadeOut();

            SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
            LeanTween.moveY(LevelInterface.instance.ToolbarUp,
                            LevelInterface.instance.ToolbarUp.transform.position.y+150, 2f).setEase(LeanTweenType.easeOutQuint).setDelay(1.0f);
            LeanTween.moveY(LevelInterface.instance.TaskToolbar,
                            LevelInterface.instance.TaskToolbar.transform.position.y-150, 2f).setEase( LeanTweenType.easeOutBounce).setDelay(1.0f);

            LeanTween.scale(LevelInterface.instance.btRotateLeft.gameObject, Vector3.zero, 1).setEase(LeanTweenType.easeOutQuint);
            LeanTween.scale(LevelInterface.instance.btRotateRight.gameObject, Vector3.zero, 1).setEase(LeanTweenType.easeOutQuint);

            SoundManager.StopMusic();
            SoundManager.PlaySFX(SoundManager.Load("sfx-level-finished-jingle"));
            GameUtils.ShowDialog(LevelInterface.instance.formLevelCompleted,2.5f, true ,true);
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Lock timers count down first; the angle then moves toward the target by Time.deltaTime
        /// times RotationSpeed, clamped so it never passes the target. In FixedUpdate
        /// Time.deltaTime is the fixed step, so at 0.02 seconds and speed 150 that is 3 degrees per
        /// step and a 90-degree turn takes 30 steps.
        /// </summary>
        private void ControlRotation()
        {
            if ( TimeBloqueiaRotacao > 0 )
                TimeBloqueiaRotacao -= Time.deltaTime;

            if (LastRotationTickCount > 0) LastRotationTickCount -= Time.deltaTime;
            if ( Rotating != RotatingStatus.NoRotate )
            {
                if ( currentRotation.z < desiredRotation.z )
                    currentRotation =
                        new Vector3(currentRotation.x, currentRotation.y, Mathf.Clamp(
                            currentRotation.z + Time.deltaTime * RotationSpeed, currentRotation.z,
                            desiredRotation.z));

                if ( currentRotation.z > desiredRotation.z )
                    currentRotation =
                        new Vector3(currentRotation.x, currentRotation.y, Mathf.Clamp(
                            currentRotation.z - Time.deltaTime * RotationSpeed, desiredRotation.z,
                            currentRotation.z));

                gameObject.transform.eulerAngles = currentRotation;

                // Once the target is reached the grid data is turned to match, and the transform
                // goes back to zero because each tab has been moved to its new cell.
                if ( Mathf.Approximately(currentRotation.z, desiredRotation.z) )
                {
                    currentRotation = desiredRotation;

                    int lado = Mathf.Max(Info.TotalColunas, Info.TotalLinhas);
                    BoardTab[,] tempTabs = new BoardTab[lado, lado];
                    // A right rotation is done as three quarter turns in the same direction as a
                    // left one. The three calls share tempTabs, which is square so that it holds
                    // either shape, and each one re-copies Tabs first, so the second and third
                    // calls start from the result of the one before.
                    if ( Rotating == RotatingStatus.RotateRight ) // 3 = Direita
                    {
                        RotacionaDefinitivamente(tempTabs);
                        RotacionaDefinitivamente(tempTabs);
                        RotacionaDefinitivamente(tempTabs);
                    }
                    else
                    {
                        RotacionaDefinitivamente(tempTabs);
                    }

                    Rotating = RotatingStatus.NoRotate;
                    currentRotation = Vector3.zero;
                    desiredRotation = Vector3.zero;
                    gameObject.transform.eulerAngles = Vector3.zero;

                    // The top visible cells differ after a turn, so spawn cells are chosen again
                    // from the new layout.
                    CreateSpawn();

                    LastRotationTickCount = 0.2f;
                } 
            }
        }

        /// <summary>
        /// One quarter turn of the grid data: the current grid is copied into tempTabs, then every
        /// tab gets its new index, new Coluna and Linha, is reconfigured and turned, and any token
        /// on it is sent to the new cell. E.g. on 3 columns by 5 rows, (0,0) goes to (4,0) and
        /// (2,4) goes to (0,2).
        /// </summary>
        private void RotacionaDefinitivamente(BoardTab[,] tempTabs)
        {
            for ( int col = 0; col <= Info.TotalColunas - 1; col++ )
                for ( int row = 0; row <= Info.TotalLinhas - 1; row++ )
                    tempTabs[col, row] = Tabs[col, row];

            // The turned board has the row count as its column count and the other way round.
            Tabs = new BoardTab[Info.TotalLinhas, Info.TotalColunas];
            for ( int col = 0; col <= Info.TotalColunas - 1; col++ )
                for ( int row = 0; row <= Info.TotalLinhas - 1; row++ )
                {
                    // Maps (col, row) to (TotalLinhas-1-row, col), a quarter turn.
                    Tabs[Info.TotalLinhas - 1 - row, col] = tempTabs[col, row];
                    Tabs[Info.TotalLinhas - 1 - row, col].Coluna = Info.TotalLinhas - 1 - row;
                    Tabs[Info.TotalLinhas - 1 - row, col].Linha = col;
                    Tabs[Info.TotalLinhas - 1 - row, col].Configure();
                    tempTabs[col, row].RotacionaDireita();

                    if ( tempTabs[col, row].TemAlgo(false) )
                        tempTabs[col, row].Token.MovePara(Info.TotalLinhas - 1 - row, col);
                }
            // The counts are swapped only after the loops, which index with the old sizes.
            int colunas = Info.TotalColunas;
            Info.TotalColunas = Info.TotalLinhas;
            Info.TotalLinhas = colunas;
        }

        /// <summary>
        /// Every tab first works out what it combines with, and only then do tokens with a nonzero
        /// combination count carry it out, so all tabs are checked before any combination runs.
        /// Both passes cover columns 0 to TotalColunas-2 and rows 0 to TotalLinhas-2.
        /// </summary>
        public void VerificaCombinadosCom()
        {
            for ( int col = 0; col < Info.TotalColunas - 1; col++ )
                for ( int row = 0; row < Info.TotalLinhas - 1; row++ )
                    if ( Tabs[col, row] != null )
                        Tabs[col, row].CheckCombinadosCom();

            for ( int col = 0; col < Info.TotalColunas - 1; col++ )
                for ( int row = 0; row < Info.TotalLinhas - 1; row++ )
                    if ( Tabs[col, row] != null && Tabs[col, row].Token != null && 
                        Tabs[col, row].Token.CombinandoComTotal > 0 )
                        Tabs[col, row].Token.FazCombinacao();
        }

        /// <summary>
        /// Reads Resources/Levels/LevelName as XML. A missing required attribute makes
        /// Attributes[...] return null and the .Value access throw; only totalmovimento is optional
        /// and defaults to 100. With several board elements the last one wins.
        /// </summary>
        private void LoadLevel(string LevelName)
        {            
            TextAsset txtAsset = (TextAsset)Resources.Load("Levels/" + LevelName);
            var doc = new XmlDocument();
            doc.LoadXml(txtAsset.text);
            XmlNodeList xmlNodeList = doc.GetElementsByTagName("board");
            foreach ( XmlNode node in xmlNodeList )
            {
                Background = node.Attributes["background"].Value;
                Info.Offsetx = XmlConvert.ToInt32(node.Attributes["offsetx"].Value);
                Info.Offsety = XmlConvert.ToInt32(node.Attributes["offsety"].Value);
                Info.TotalColunas = XmlConvert.ToInt32(node.Attributes["totalcolunas"].Value);
                Info.TotalLinhas = XmlConvert.ToInt32(node.Attributes["totallinhas"].Value);
                Info.TabWidth = XmlConvert.ToInt32(node.Attributes["tabwidth"].Value);
                Info.TabHeight = XmlConvert.ToInt32(node.Attributes["tabheight"].Value);
                if(node.Attributes["totalmovimento"] != null)
                    Info.TotalMovimentos = XmlConvert.ToInt32(node.Attributes["totalmovimento"].Value);
                else
                    Info.TotalMovimentos = 100;

                Objectives.Token1.Needed = XmlConvert.ToInt32(node.Attributes["token1"].Value);
                Objectives.Token2.Needed = XmlConvert.ToInt32(node.Attributes["token2"].Value);
                Objectives.Token3.Needed = XmlConvert.ToInt32(node.Attributes["token3"].Value);
                Objectives.Metal.Needed = XmlConvert.ToInt32(node.Attributes["metal"].Value);
                Objectives.GoldTile.Needed = XmlConvert.ToInt32(node.Attributes["goldtile"].Value);
                Objectives.Chests.Needed = XmlConvert.ToInt32(node.Attributes["chests"].Value);
                Objectives.Box.Needed = XmlConvert.ToInt32(node.Attributes["box"].Value);
                Objectives.Rock.Needed = XmlConvert.ToInt32(node.Attributes["rock"].Value);
                Objectives.Ice.Needed = XmlConvert.ToInt32(node.Attributes["ice"].Value);
                Objectives.Wood.Needed = XmlConvert.ToInt32(node.Attributes["wood"].Value);
                Objectives.Chain.Needed = XmlConvert.ToInt32(node.Attributes["chain"].Value);
            }

            // Tokens uteis no nivel
            XmlNodeList TokensList = doc.GetElementsByTagName("usabletoken");
            foreach ( XmlNode tnode in TokensList )
                AvailableTokens.Add(tnode.Attributes["name"].Value);

            // Cells are placed by their coluna and linha attributes: a coordinate outside the
            // board size throws, and a second tab element with the same coordinates replaces the
            // first in the array.
            XmlNodeList tablist = doc.GetElementsByTagName("tab");
            Tabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];
            foreach ( XmlNode node in tablist )
            {
                var coluna = XmlConvert.ToInt32(node.Attributes["coluna"].Value);
                var linha = XmlConvert.ToInt32(node.Attributes["linha"].Value);
                // Flags use -1 for true: visible="-1" gives a visible tab, while 0 or 1 both give
                // false. goldtile is passed on as its number.
                var visivel = XmlConvert.ToInt32(node.Attributes["visible"].Value);
                var nospawn = XmlConvert.ToInt32(node.Attributes["nospawn"].Value);
                var emptyAtStart = XmlConvert.ToInt32(node.Attributes["emptyatstart"].Value);
                var goldTile = XmlConvert.ToInt32(node.Attributes["goldtile"].Value);
                var wood = XmlConvert.ToInt32(node.Attributes["wood"].Value);
                var token = node.Attributes["token"].Value;
                var presopattern = node.Attributes["presopattern"].Value;
                var metalTile = XmlConvert.ToInt32(node.Attributes["metal"].Value);
                if ( metalTile != 0 ) metalTile = 1; // Se nao for 0, eh 1                

                // Each tab comes from the BoardItems pool and is parented to the board so it turns
                // with it.
                var tab = (PoolManager.Pools["BoardItems"].Spawn("Tab")).GetComponent<BoardTab>();
                tab.transform.parent = transform;
                tab.Init(this, visivel == -1, coluna, linha, emptyAtStart == -1, goldTile, wood == -1, metalTile, nospawn == -1, token,
                    presopattern);
                Tabs[coluna, linha] = tab;
            }

            // Runs after every cell exists: background sprite, then borders (which read
            // neighbours), then spawn cells, then tokens, objectives and power-ups.
            var backgroundCollection = Resources.Load(Background, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
            LevelInterface.instance.Background.SetSprite(backgroundCollection, Background);
            CreateBorders();
            CreateSpawn();
            FillWithTokens();

            Objectives.Start();

            PowerUp.SetTokens();
        }

        /// <summary>
        /// Spawns a regular token in each visible, empty tab not marked emptyatstart, over columns
        /// 0 to TotalColunas-2 and rows 0 to TotalLinhas-2.
        /// </summary>
        private void FillWithTokens()
        {
            for ( int col = 0; col < Info.TotalColunas - 1; col++ )
                for ( int row = 0; row < Info.TotalLinhas - 1; row++ )
                    if ( Tabs[col, row].Visible && !Tabs[col, row].TemAlgo(false) && !Tabs[col, row].Emptyatstart )
                        Tabs[col, row].SpawnToken(false, TipoToken.Token);
        }

        /// <summary>
        /// Null outside the grid or when TemAlgo(true) is false, e.g. (-1, 0) gives null without
        /// reading Tabs.
        /// </summary>
        public Token BoardTokenInColunaLinha( int col, int row )
        {
            return col >= 0 && row >= 0 && col <= Info.TotalColunas - 1 && row <= Info.TotalLinhas - 1
                ? Tabs[col, row].TemAlgo(true) ? Tabs[col, row].Token : null
                : null;
        }

        /// <summary>
        /// Cell lookup with a range check; null outside the grid.
        /// </summary>
        public BoardTab BoardTabinColunaLinha(int col, int row)
        {
            return col >= 0 && row >= 0 && col <= Info.TotalColunas - 1 && row <= Info.TotalLinhas - 1
                ? Tabs[col, row] : null;
        }

        /// <summary>
        /// Walks from the last column and row back to (0,0) and breaks any line of three equal
        /// tokens running toward higher columns or rows. Tokens count as equal when spriteId and
        /// the tab KeyIndex agree. If the cell holds a regular Token its nearest neighbour in the
        /// line is changed with TrocaTipo, otherwise the cell's own token is. The do-while repeats
        /// at the same cell until neither direction finds three.
        /// </summary>
        public void TrocaRepetidos()
        {
            for ( int col = Info.TotalColunas - 1; col >= 0; col-- )
                for ( int row = Info.TotalLinhas - 1; row >= 0; row-- )
                    if ( Tabs[col, row].Visible && !Tabs[col, row].Emptyatstart && Tabs[col, row].TemToken() )
                    {
                        bool trocou;
                        do
                        {
                            trocou = false;
                            // The null checks run first, so Tabs[col + 1] and Tabs[col + 2] are
                            // read only when both cells lie inside the grid.
                            if ( BoardTokenInColunaLinha(col + 1, row) != null && BoardTokenInColunaLinha(col + 2, row) != null &&
                                 BoardTokenInColunaLinha(col + 1, row).spriteId == Tabs[col, row].Token.spriteId &&
                                 BoardTokenInColunaLinha(col + 2, row).spriteId == Tabs[col, row].Token.spriteId
                                && Tabs[col + 1, row].KeyIndex == Tabs[col, row].KeyIndex
                                && Tabs[col + 2, row].KeyIndex == Tabs[col, row].KeyIndex
                                )
                            {
                                if ( Tabs[col, row].Token.Info.TipoToken == TipoToken.Token )
                                    Tabs[col + 1, row].Token.TrocaTipo(string.Empty);
                                else
                                    Tabs[col, row].Token.TrocaTipo(string.Empty);
                                trocou = true;
                            }
                            if ( BoardTokenInColunaLinha(col, row + 1) != null && BoardTokenInColunaLinha(col, row + 2) != null &&
                                 BoardTokenInColunaLinha(col, row + 1).spriteId == Tabs[col, row].Token.spriteId &&
                                 BoardTokenInColunaLinha(col, row + 2).spriteId == Tabs[col, row].Token.spriteId
                                && Tabs[col, row + 1].KeyIndex == Tabs[col, row].KeyIndex
                                && Tabs[col, row + 2].KeyIndex == Tabs[col, row].KeyIndex
                                )
                            {
                                if ( Tabs[col, row].Token.Info.TipoToken == TipoToken.Token )
                                    Tabs[col, row + 1].Token.TrocaTipo(string.Empty);
                                else
                                    Tabs[col, row].Token.TrocaTipo(string.Empty);
                                trocou = true;
                            }
                        } while ( trocou );
                    }
        }

        /// <summary>
        /// Cells outside the grid count as empty, so tabs at the edge get borders on their outer
        /// side.
        /// </summary>
        private bool EmptyTab(int Acol, int Arow)
        {
            if ( Acol > Info.TotalColunas - 1 || Arow > Info.TotalLinhas - 1 || Acol < 0 || Arow < 0 )
                return true;

            return !Tabs[Acol, Arow].Visible;            
        }

        /// <summary>
        /// Past the edge there is no border, so such lookups give false.
        /// </summary>
        private bool TemEstaBorda(string ABorda, int Acol, int Arow)
        {
            if ( Acol > Info.TotalColunas - 1 || Arow > Info.TotalLinhas - 1 || Acol < 0 || Arow < 0 ) return false;
            return Tabs[Acol, Arow].Border1 == ABorda || Tabs[Acol, Arow].Border2 == ABorda;
        }

        /// <summary>
        /// The first pass resets each tab and, for invisible tabs, picks a border code from which
        /// of its four neighbours are filled; the checks run in order and a later match overwrites
        /// an earlier one. The second pass sets the corner flags from neighbours' codes, so it
        /// needs the first pass finished over the whole grid.
        /// </summary>
        private void CreateBorders()
        {
            for ( int col = 0; col <= Info.TotalColunas - 1; col++ )
                for ( int row = 0; row <= Info.TotalLinhas - 1; row++ )
                    if ( Tabs[col, row] != null )
                    {
                        Tabs[col, row].Border1 = string.Empty;
                        Tabs[col, row].Border2 = string.Empty;
                        Tabs[col, row].Quina1 = false;
                        Tabs[col, row].Quina2 = false;
                        Tabs[col, row].Quina3 = false;
                        Tabs[col, row].Quina4 = false;
                        // Counter-turns the second border sprite against the tab, e.g. a tab at z
                        // 90 gives 270.
                        Tabs[col, row].border2Sprite.transform.localEulerAngles = new Vector3(Tabs[col, row].transform.localEulerAngles.x, 
                                                                                               Tabs[col, row].transform.localEulerAngles.y, 
                                                                                              360 - Tabs[col, row].transform.localEulerAngles.z);
                        // For a cell inside the grid this means not Visible. Example of
                        // overwriting: with the lower-column neighbour and both row neighbours
                        // filled and the higher-column one empty, b12 matches first and b16 then
                        // replaces it.
                        if ( EmptyTab(col, row) )
                        {
                            if ( !EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && EmptyTab(col + 1, row) )
                                Tabs[col, row].Border1 = "b12";

                            if ( EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col + 1, row) )
                                Tabs[col, row].Border1 = "b13";

                            if ( !EmptyTab(col, row - 1) && !EmptyTab(col + 1, row) && EmptyTab(col, row + 1) )
                                Tabs[col, row].Border1 = "b10";

                            if ( !EmptyTab(col, row - 1) && !EmptyTab(col - 1, row) && EmptyTab(col, row + 1) )
                                Tabs[col, row].Border1 = "b11";


                            if ( !EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col, row - 1) &&
                                 EmptyTab(col + 1, row) )
                                Tabs[col, row].Border1 = "b16";

                            if ( !EmptyTab(col + 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col, row - 1) &&
                                 EmptyTab(col - 1, row) )
                                Tabs[col, row].Border1 = "b17";

                            if ( !EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col + 1, row) &&
                                 EmptyTab(col, row - 1) )
                                Tabs[col, row].Border1 = "b14";

                            if ( !EmptyTab(col - 1, row) && !EmptyTab(col, row - 1) && !EmptyTab(col + 1, row) &&
                                 EmptyTab(col, row + 1) )
                                Tabs[col, row].Border1 = "b15";

                            if ( !EmptyTab(col - 1, row) && !EmptyTab(col + 1, row) && !EmptyTab(col, row - 1) &&
                                 !EmptyTab(col, row + 1) )
                                Tabs[col, row].Border1 = "b9";

                            // Where both column neighbours, or both row neighbours, are empty, one
                            // code comes from the filled side, plus a second code when the
                            // opposite side is filled too; this chain runs last, so it overrides
                            // the codes above.
                            if ( EmptyTab(col - 1, row) && EmptyTab(col + 1, row) && !EmptyTab(col, row - 1) )
                            {
                                Tabs[col, row].Border1 = "b1";
                                if ( !EmptyTab(col, row + 1) ) Tabs[col, row].Border2 = "b2";
                            }
                            else
                                if ( EmptyTab(col - 1, row) && EmptyTab(col + 1, row) && !EmptyTab(col, row + 1) )
                            {
                                Tabs[col, row].Border1 = "b2";
                                if ( !EmptyTab(col, row - 1) ) Tabs[col, row].Border2 = "b1";
                            }
                            else
                                    if ( EmptyTab(col, row - 1) && EmptyTab(col, row + 1) && !EmptyTab(col - 1, row) )
                            {
                                Tabs[col, row].Border1 = "b4";
                                if ( !EmptyTab(col + 1, row) ) Tabs[col, row].Border2 = "b3";
                            }
                            else
                                        if ( EmptyTab(col, row - 1) && EmptyTab(col, row + 1) && !EmptyTab(col + 1, row) )
                            {
                                Tabs[col, row].Border1 = "b3";
                                if ( !EmptyTab(col - 1, row) ) Tabs[col, row].Border2 = "b4";
                            }
                        }
                    }

            // Corner flags go only on invisible tabs, each from a pair of codes on one row
            // neighbour and one column neighbour.
            for ( int col = 0; col <= Info.TotalColunas - 1; col++ )
                for ( int row = 0; row <= Info.TotalLinhas - 1; row++ )
                    if ( !Tabs[col, row].Visible )
                    {
                        if ( ( TemEstaBorda("b3", col, row + 1) || TemEstaBorda("b13", col, row + 1) || 
                            TemEstaBorda("b14", col, row + 1) || TemEstaBorda("b17", col, row + 1) ) && ( TemEstaBorda
                            ("b2", col + 1, row) || TemEstaBorda("b13", col + 1, row) || TemEstaBorda("b17", col + 1, row) ) )
                            Tabs[col, row].Quina1 = true;

                        if ( ( TemEstaBorda("b4", col, row + 1) || TemEstaBorda("b12", col, row + 1) || TemEstaBorda
                            ("b14", col, row + 1) || TemEstaBorda("b17", col, row + 1) ) && ( TemEstaBorda("b2", col - 1, row) || 
                            TemEstaBorda("b12", col - 1, row) || TemEstaBorda("b16", col - 1, row) ) )
                            Tabs[col, row].Quina4 = true;

                        if ( ( TemEstaBorda("b1", col - 1, row) || TemEstaBorda("b11", col - 1, row) || TemEstaBorda
                            ("b16", col - 1, row) ) && ( TemEstaBorda("b4", col, row - 1) || TemEstaBorda("b11", col, row - 1)
                            || TemEstaBorda("b15", col, row - 1) ) )
                            Tabs[col, row].Quina3 = true;

                        if ( ( TemEstaBorda("b1", col + 1, row) || TemEstaBorda("b10", col + 1, row) || TemEstaBorda
                            ("b17", col + 1, row) ) && ( TemEstaBorda("b3", col, row - 1) || TemEstaBorda("b10", col, row - 1) 
                            || TemEstaBorda("b15", col, row - 1) ) )
                            Tabs[col, row].Quina2 = true;
                    }
        }

        /// <summary>
        /// Clears Spawn on columns 1 to TotalColunas-3 and rows 1 to TotalLinhas-3, then in each of
        /// those columns marks the first visible tab from row 1 as Spawn unless it is NoSpawn. The
        /// search stops at that first visible tab even when it is NoSpawn, leaving that column with
        /// no spawn. E.g. with 10 columns, columns 1 to 7 are handled.
        /// </summary>
        private void CreateSpawn()
        {
            bool encontrou = false;
            for ( int col = 1; col < Info.TotalColunas - 2; col++ )
                for ( int row = 1; row < Info.TotalLinhas - 2; row++ )
                    Tabs[col, row].Spawn = false;

            for ( int col = 1; col < Info.TotalColunas - 2; col++ )
            {
                encontrou = false;
                for ( int row = 1; row < Info.TotalLinhas - 2; row++ )
                    if ( !encontrou && Tabs[col, row].Visible )
                    {
                        if ( !Tabs[col, row].NoSpawn )
                            Tabs[col, row].Spawn = true;
                        encontrou = true;
                    }
            }
        }
        
        /// <summary>
        /// True only for an in-range, non-null, visible tab that holds something whose token passes
        /// both PodeCair checks. Negative indices are not checked here; the exception is caught,
        /// the coordinates are logged, and the method returns whatever result held at that point.
        /// </summary>
        private bool TemObjetoPodeCair(int AColuna, int ALinha)
        {
            var result = false;
            try
            {
                if ( AColuna <= Info.TotalColunas - 1 && ALinha <= Info.TotalLinhas - 1 &&
                     Tabs[AColuna, ALinha] != null )
                {
                    var tab = Tabs[AColuna, ALinha];
                    result = tab.Visible;
                    result = result && tab.TemAlgo(false);
                    result = result && tab.Token.PodeCair();
                    result = result && tab.Token.Info.PodeCair;
                }
            }
            catch
            {
                Debug.Log(AColuna + " - " + ALinha);
            }
            return result;
        }
        
        /// <summary>
        /// Repeats whole sweeps until one moves nothing. Each sweep goes through rows from 0 upward
        /// and, in each row, from the last column down to column 1. A token first tries row + 1 in
        /// its own column, then the cells at row + 1 one column lower and one higher if they take
        /// side falls. A diagonal drop breaks out of the column loop, so the rest of that row waits
        /// for the next sweep.
        /// </summary>
        private void VerificaQuedas()
        {
            bool Repetir = true;
            while ( Repetir )
            {
                Repetir = false;
                for ( var row = 0; row < Info.TotalLinhas - 2; row++ )
                    for ( var col = Info.TotalColunas - 1; col > 0; col-- )
                        if ( TemObjetoPodeCair(col, row) )
                        {
                            // This loop runs once, for row + 1; its break leaves only this loop,
                            // so the diagonal checks below still run.
                            for ( var igual = row + 1; igual <= row + 1; igual++ )
                            {
                                if ( Tabs[col, igual].PodeCairAqui() ) 
                                {
                                    DerrubaObjeto(Tabs[col, row].Token, col, row + 1);
                                    Repetir = true;
                                    break;
                                }
                                if ( Tabs[col, igual].Visible && !Tabs[col, igual].TemObjectoPodePular() )
                                    break;
                            }
                            if ( Tabs[col - 1, row + 1].PodeCairAqui() && Tabs[col - 1, row + 1].PodeReceberEscorrendoLaterais() )
                            {
                                DerrubaObjeto(Tabs[col, row].Token, col - 1, row + 1);
                                Repetir = true;
                                break;
                            }
                            if ( Tabs[col + 1, row + 1].PodeCairAqui() && Tabs[col + 1, row + 1].PodeReceberEscorrendoLaterais() )
                            {
                                DerrubaObjeto(Tabs[col, row].Token, col + 1, row + 1);
                                Repetir = true;
                                break;
                            }
                        }
            }
        }
                                                        
        /// <summary>
        /// Starts the fall and locks rotation for one second; a null token is ignored.
        /// </summary>
        private void DerrubaObjeto(Token AToken, int Col, int Row)
        {
            if ( AToken != null )
            {
                AToken.Derruba(Col, Row);
                TimeBloqueiaRotacao = 1f;
            }
        }

        /// <summary>
        /// Gives the same result as TemObjetoPodeCair.
        /// </summary>
        private bool TemObjetoPodeEscorrerLaterais(int AColuna, int ALinha)
        {
            return TemObjetoPodeCair(AColuna, ALinha);
        }

        #endregion

        #region Botões de Rotação

        /// <summary>
        /// Sets a target 90 degrees below the current angle for ControlRotation to animate.
        /// Selections are dropped so a chain cannot span a turn. PodeRotacionar is not checked
        /// here.
        /// </summary>
        internal void RotateLeft()
        {
            SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
            desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z - 90);
            Rotating = RotatingStatus.RotateLeft;
            TokensSelecionados1.Clear();
            TokensSelecionados2.Clear();
        }

        /// <summary>
        /// Same as RotateLeft with a target 90 degrees above the current angle.
        /// </summary>
        internal void RotateRight()
        {
            SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
            desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z + 90);
            Rotating = RotatingStatus.RotateRight;
            TokensSelecionados1.Clear();
            TokensSelecionados2.Clear();
        }

        #endregion

        /// <summary>
        /// True only when no turn is running and the lock set by falling tokens has run out.
        /// </summary>
        public bool PodeRotacionar()
        {
            return (Rotating == RotatingStatus.NoRotate && TimeBloqueiaRotacao <= 0);
        }

        /// <summary>
        /// Gate for the input, fall, match, hint and rotation work in Update and FixedUpdate.
        /// </summary>
        public bool isPlaying()
        {
            return Status == BoardStatus.bsPlaying;
        }

        /// <summary>
        /// Runs from the shake event or a direct call, and only while the shuffle button is
        /// enabled. Tokens that can fall are gathered, then random distinct pairs are removed and
        /// swapped with FazShuffleCom until at most one is left; drawing the same index twice just
        /// loops again. E.g. 7 tokens give 3 swaps and one token stays put.
        /// </summary>
        public void Shuffle()
        {
            if(!global::Shuffle.instance.btShuffle.Enabled) return;
            
            global::Shuffle.instance.ShuffleTime = 0;
            
            int col, row;
            List<Token> TokensParaShuffle = new List<Token>();
            for ( col = Info.TotalColunas - 1; col >= 0; col-- )
                for ( row = Info.TotalLinhas - 1; row >= 0; row-- )
                    if ( Tabs[col, row].TemAlgo(false) && Tabs[col, row].Token.PodeCair() )
                        TokensParaShuffle.Add(Tabs[col, row].Token);

            while ( TokensParaShuffle.Count > 1 )
            {
                // Random.Range with int arguments excludes the upper bound, so both indices are
                // valid.
                var i1 = Random.Range(0, TokensParaShuffle.Count);
                var i2 = Random.Range(0, TokensParaShuffle.Count);
                Token tok1 = TokensParaShuffle[i1];
                Token tok2 = TokensParaShuffle[i2];

                if ( tok1 != tok2 )
                {
                    TokensParaShuffle.Remove(tok1);
                    TokensParaShuffle.Remove(tok2);

                    tok1.FazShuffleCom(tok2);
                }
            }

            SoundManager.PlaySFX("sfx-shuffle-used");
        }

        /// <summary>
        /// Returns true and, unless OnlyCheck, shows the first hint found; false when none exists
        /// or the mode is mmToChoose. Swap mode tries twelve patterns per focusable token, three
        /// per direction: the neighbour on that side must be free to move and CombinaCom must hold
        /// for the two cells the token would line up with. E.g. a token at (2,4) with a movable
        /// neighbour at (3,4) and CombinaCom true for (4,4) and (5,4) gives a right arrow.
        /// </summary>
        public bool ShowHint(bool OnlyCheck = false)
        {
            switch ( MatchMode )
            {
                case Match3Board.MatchMode.mmSwap:
                    foreach ( Token tok in Token.TokenList )
                    {
                        if (!tok.PodeFocar(true))
                            continue;
                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 2, tok.AnexadoEm.Linha),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 3, tok.AnexadoEm.Linha)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha + 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha + 2)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha - 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha + 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 2, tok.AnexadoEm.Linha),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 3, tok.AnexadoEm.Linha)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha + 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha + 2)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha - 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha + 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha - 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha - 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 2, tok.AnexadoEm.Linha - 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha - 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha - 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha - 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha - 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha - 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 2, tok.AnexadoEm.Linha - 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha + 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha + 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 2, tok.AnexadoEm.Linha + 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha + 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha + 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna + 1, tok.AnexadoEm.Linha + 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tok.transform.position);

                            return true;
                        }

                        if ( TemAlgoLivraParaMover(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna, tok.AnexadoEm.Linha + 1)) &&
                             tok.CombinaCom(BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 1, tok.AnexadoEm.Linha + 1),
                                BoardTokenInColunaLinha(tok.AnexadoEm.Coluna - 2, tok.AnexadoEm.Linha + 1)) )
                        {
                            if ( !OnlyCheck )
                                LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tok.transform.position);

                            return true;
                        }
                    }
                    break;

                // Pop and chain modes build each token's group in the live selection list, so the
                // player's selection is saved first and restored before returning either way. The
                // first group of three or more counts as a hint, and its tabs glow unless
                // OnlyCheck.
                case Match3Board.MatchMode.mmPop:
                case Match3Board.MatchMode.mmChain:
                    List<Token> TempSelection = new List<Token>();
                    TempSelection.AddRange(TokensSelecionados1);

                    foreach ( Token tok in Token.TokenList )
                    {
                        TokensSelecionados1.Clear();

                        tok.SelecionaVizinhos(ref TokensSelecionados1);
                        if ( TokensSelecionados1.Count >= 3 )
                        {
                            if ( !OnlyCheck )
                            {
                                foreach ( Token alvo in TokensSelecionados1 )
                                {
                                    alvo.AnexadoEm.GlowAndTreme();
                                }
                            }
                            TokensSelecionados1.Clear();
                            TokensSelecionados1.AddRange(TempSelection);
                            return true;
                        }
                    }
                    TokensSelecionados1.Clear();
                    TokensSelecionados1.AddRange(TempSelection);
                    break;
            }

            return false;
        }

        /// <summary>
        /// A non-null token whose Info allows falling and whose PresoPattern is empty; Unity's bool
        /// conversion also treats a destroyed token as null.
        /// </summary>
        private bool TemAlgoLivraParaMover(Token token)
        {
            return token &&
                   token.Info.PodeCair &&
                   token.PresoPattern == string.Empty;
        }

        /// <summary>
        /// Fades in each tab that is visible or has a border or corner, passing its distance from
        /// grid point (1,7) divided by 10, e.g. tab (4,3) is 5 away and gets 0.5.
        /// </summary>
        public void FadeIn()
        {
            BoardTab[,] tabs = Tabs;
            var coluna = tabs.GetLength(0);
            var linha = tabs.GetLength(1);
            for ( int i = 0; i < coluna; i++ )
            {
                for ( int k = 0; k < linha; k++ )
                {
                    var tab = tabs[i, k];
                    if (tab.Visible 
                        || tab.Border1 != string.Empty
                        || tab.Border2 != string.Empty
                        || tab.Quina1
                        || tab.Quina2
                        || tab.Quina3
                        || tab.Quina4
                        )
                    tab.FadeIn(Vector2.Distance(new Vector2(tab.Coluna, tab.Linha), new Vector2(1, 7))/10);
                }
            }
        }

        /// <summary>
        /// Same tab selection as FadeIn, measured from (TotalColunas, 7); e.g. with 9 columns, tab
        /// (5,4) is 5 away and gets 0.5.
        /// </summary>
        public void FadeOut()
        {
            BoardTab[,] tabs = Tabs;
            var coluna = tabs.GetLength(0);
            var linha = tabs.GetLength(1);
            for ( int i = 0; i < coluna; i++ )
            {
                for ( int k = 0; k < linha; k++ )
                {
                    var tab = tabs[i, k];
                    if (tab.Visible 
                        || tab.Border1 != string.Empty
                        || tab.Border2 != string.Empty
                        || tab.Quina1
                        || tab.Quina2
                        || tab.Quina3
                        || tab.Quina4
                        )
                    tab.FadeOut(Vector2.Distance(new Vector2(tab.Coluna, tab.Linha), new Vector2(Info.TotalColunas, 7)) / 10);
                }
            }
        }

        /// <summary>
        /// The only place in this class that sets bsPlaying, which enables input, falls, hints and
        /// rotation.
        /// </summary>
        public void StartGame()
        {
            Status = BoardStatus.bsPlaying;
        }
    }
}
