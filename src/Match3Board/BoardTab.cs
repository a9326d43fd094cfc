/*
 * Represents one cell of the match-3 grid at (Coluna, Linha); it holds a single Token reference,
 * shows gold, wood and metal overlays and border sprites, and answers the queries the falling
 * logic asks. Init stores the cell's data and calls Configure to place, name and show overlays. It
 * may then spawn a box, rock or patterned token, and it leaves TabSprite fully transparent until
 * FadeIn. Each FixedUpdate counts down the fall block, refills a Spawn cell with a new token while
 * Board.SpawnActive is set, and copies TabSprite's color onto the overlays during fades. The Kill
 * and Quebra methods strip layers and advance the Board.board.Objectives counters.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

namespace Match3Board
{
    public class BoardTab : MonoBehaviour
    {
        public Board Board;
        public int KeyIndex;
        public int MetalTile;

        public bool NoSpawn;

        public tk2dSprite SpriteGoldTile;

        /// <summary>
        /// Seconds left during which PodeCairAqui refuses this cell; FixedUpdate lowers it by
        /// fixedDeltaTime while it is above zero.
        /// </summary>
        public float FallBlockedTickCount;

        public tk2dSprite SpriteGoldTileGlow;

        public tk2dSprite SpriteMetal;

        public tk2dSprite SpriteWood;

        public tk2dSprite TabSprite;

        public bool Wood;
        /// <summary>
        /// Sprite name shown on the cell's own sprite; an empty string means none, and PodeCairAqui
        /// needs it empty.
        /// </summary>
        private string _border1;

        private string _border2;

        private bool _quina1;

        private bool _quina2;

        private bool _quina3;

        private bool _quina4;

        /// <summary>
        /// This class only reads _token. After SpawnToken, Init relies on the spawned Token having
        /// registered itself here.
        /// </summary>
        [SerializeField]
        private Token _token;

        private bool _visible;

        public tk2dSprite border1Sprite;

        public tk2dSprite border2Sprite;

        public Transform cachedTransform;

        public int GoldTile;
        public int Coluna;
        public int Linha;

        public BoardTab Left
        {
            get
            {
                // The neighbours are looked up through Board.board; Top is Linha - 1 and Down is
                // Linha + 1, matching Configure, which draws higher Linha values lower on screen.
                return Board.board.BoardTabinColunaLinha(Coluna - 1, Linha);
            }
        }

        public BoardTab Right
        {
            get
            {
                return Board.board.BoardTabinColunaLinha(Coluna + 1, Linha);
            }
        }

        public BoardTab Top
        {
            get
            {
                return Board.board.BoardTabinColunaLinha(Coluna, Linha - 1);
            }
        }

        public BoardTab Down
        {
            get
            {
                return Board.board.BoardTabinColunaLinha(Coluna, Linha + 1);
            }
        }

        public Token Token
        {
            get { return _token; }
            set { _token = value; }
        }

        public bool Spawn { get; set; }

        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                _visible = value;
                // This is the same renderer that Border1 and the Quina setters switch on, because
                // border1Sprite is this object's own tk2dSprite.
                GetComponent<Renderer>().enabled = _visible;
            }
        }

        public bool Quina1
        {
            get
            {
                return _quina1;
            }

            set
            {
                _quina1 = value;
                // When the cell's own renderer is off, the corner sprite goes there and turns it
                // on; otherwise it goes on border2Sprite, so two overlays can stack. Clearing the
                // flag hides only border2Sprite. Quina2 to Quina4 follow the same pattern with
                // their own sprite names.
                if (_quina1)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b5");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b5");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina2
        {
            get
            {
                return _quina2;
            }

            set
            {
                _quina2 = value;
                if (_quina2)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b6");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b6");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina3
        {
            get
            {
                return _quina3;
            }

            set
            {
                _quina3 = value;
                if (_quina3)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b7");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b7");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Quina4
        {
            get
            {
                return _quina4;
            }

            set
            {
                _quina4 = value;
                if (_quina4)
                {
                    if (!border1Sprite.GetComponent<Renderer>().enabled)
                    {
                        border1Sprite.SetSprite("b8");
                        border1Sprite.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        border2Sprite.gameObject.SetActive(true);
                        border2Sprite.SetSprite("b8");
                    }
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public string Border1
        {
            get
            {
                return _border1;
            }

            set
            {
                _border1 = value;
                // An empty value changes nothing visible, so resetting Border1 leaves the renderer
                // as it was.
                if (value != string.Empty)
                {
                    GetComponent<tk2dSprite>().SetSprite(_border1);
                    GetComponent<tk2dSprite>().transform.eulerAngles = new Vector3(0, 0, 0);
                    GetComponent<Renderer>().enabled = true;
                }
            }
        }

        public string Border2
        {
            get
            {
                return _border2;
            }

            set
            {
                _border2 = value;
                if (_border2 != string.Empty)
                {
                    border2Sprite.gameObject.SetActive(true);
                    border2Sprite.SetSprite(_border2);
                }
                else
                {
                    border2Sprite.gameObject.SetActive(false);
                }
            }
        }

        public bool Emptyatstart { get; set; }

        private void Awake()
        {
            // border1Sprite and the cell sprite are the same component, which is why the Visible,
            // Border1 and Quina setters all act on one renderer.
            border1Sprite = gameObject.GetComponent<tk2dSprite>();
            cachedTransform = transform;
        }

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            // A cell with no visible tile, no border drawn on its own sprite and no active second
            // border object switches itself off, which also stops its FixedUpdate.
            if (Application.isPlaying)
                if (!Visible && !border1Sprite.GetComponent<Renderer>().enabled && !border2Sprite.gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }

            if (FallBlockedTickCount > 0)
            {
                FallBlockedTickCount -= Time.fixedDeltaTime;
            }

            if (Board.SpawnActive)
                if (Spawn && Token == null)
                {
                    // Runs every physics step while the cell stays empty, so a Spawn cell refills
                    // as soon as its token leaves.
                    SpawnToken(true,TipoToken.Token);
                }

            

            // While either TabSprite or the gold overlay has alpha other than exactly 1, every
            // overlay copies TabSprite's whole color, so a FadeIn or FadeOut tween on TabSprite
            // carries them along. Once both reach 1, the copying stops.
            if (TabSprite.color.a != 1 || SpriteGoldTile.color.a != 1)
            {
                SpriteGoldTile.color = TabSprite.color;
                SpriteMetal.color = TabSprite.color;
                SpriteWood.color = TabSprite.color;
                border1Sprite.color = TabSprite.color;
                border2Sprite.color = TabSprite.color;
            }
        }

        public void SpawnToken(bool FadeIn, TipoToken _tipo)
        {
            // Takes a "Token" instance from the "BoardItems" pool and hands it this cell, the fade
            // flag and the type through Token.Init.
            GameObject tokenObject = PoolManager.Pools["BoardItems"].Spawn("Token").gameObject;
            tokenObject.GetComponent<Token>().Init(this, FadeIn,_tipo);
        }

        public void Init(Board _board, bool _visible, int _coluna, int _linha, bool _emptyatstart, int _goldtile, bool _wood, int _metaltile,bool _noSpawn, string _token, string _pressopattern)
        {
            Board = _board;
            Coluna = _coluna;
            Linha = _linha;
            Emptyatstart = _emptyatstart;
            GoldTile = _goldtile;
            Wood = _wood;
            // A wood cell always counts gold: _wood true with _goldtile 0 gives GoldTile 1.
            if (_wood && GoldTile == 0)
            {
                GoldTile = 1;
            }
            MetalTile = _metaltile;
            // Both borders are reset before Visible and Configure run. The empty Border2 also
            // hides border2Sprite.
            Border1 = string.Empty;
            Border2 = string.Empty;
            Visible = _visible;
            NoSpawn = _noSpawn;
            // Configure must follow the GoldTile, Wood and MetalTile assignments because it reads
            // them to activate the overlays.
            Configure();
            if (_token == "TBoardBox")
            {
                SpawnToken(false, TipoToken.Box);
            }

            if (_token == "TBoardRock")
            {
                SpawnToken(false, TipoToken.Rock);
            }

            // A non-empty pattern spawns a plain token and then writes PresoPattern on it, which
            // only works if the spawned token has already set itself as Token.
            if (_pressopattern != string.Empty)
            {
                SpawnToken(false, TipoToken.Token);
                Token.PresoPattern = _pressopattern;
            }
            // Alpha 0 hides the cell, and through FixedUpdate its overlays too, until FadeIn runs.
            TabSprite.color = new Color(1f,1f,1f,0f);
        }

		public void Configure()
		{
            // With TabWidth and TabHeight of 50, Coluna 2 and Linha 3 give (-200, 150, 1), and the
            // name becomes "Tab2_3"; Linha 0 is the top row.
            transform.localPosition = new Vector3(Board.Info.TabWidth * Coluna - 300, Board.Info.TabHeight * (13 - Linha) - 350, 1);
            name = "Tab" + Coluna + "_" + Linha;

            // Metal implies a gold tile underneath. Needed rises only when GoldTile was 0, so
            // calling Configure again does not count it twice.
            if (MetalTile > 0 && GoldTile == 0)
            {
                GoldTile = 1;
                Board.Objectives.GoldTile.Needed++;
            }

            SpriteGoldTile.gameObject.SetActive(GoldTile>0);
            SpriteWood.gameObject.SetActive(Wood);
            SpriteMetal.gameObject.SetActive(MetalTile > 0);

		}

        

        public void HideGlow()
        {
            SpriteGoldTileGlow.gameObject.SetActive(false);
        }

        public void GlowGoldTile()
        {
            if (GoldTile > 0)
            {
                SpriteGoldTileGlow.gameObject.SetActive(true);
                SpriteGoldTileGlow.color = new Color(1f, 1f, 1f,0f); 
                // Fades the glow from 0 to 0.7 over 2 s and back, two yoyo loops in all; the glow
                // object stays active until HideGlow.
                DOTween.ToAlpha(() => SpriteGoldTileGlow.color, x => SpriteGoldTileGlow.color = x, 0.7f, 2f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo);
            }	
        }

        public void GlowAndTreme()
        {
            if (Token)
            {
                Token.Treme(false);
            }	
        }

        /// <summary>
        /// Returns true only when a token is present and its PodeCair() returns false.
        /// </summary>
        public bool TemTokenNaoPodeCair()
        {
            var _temtoken = false;

            if (Token != null)
            {
                if (!Token.PodeCair())
                {
                    _temtoken = true;
                }
            }

            return _temtoken;
        }

        public bool PodeReceberEscorrendoLaterais()
        {
            // Cells outside the visible area or past the last Linha cannot receive.
            if (!Visible) return false;
            if (Linha > Board.Info.TotalLinhas - 1) return false;
            // Walks from this cell up to Linha 0, and the first rule that matches decides. An
            // invisible cell, a token whose Info.PodeCair is false, or a token with a PresoPattern
            // gives true; any other token or a Spawn cell gives false. For example, a rock two
            // rows above an empty cell yields true. The order matters because a PresoPattern token
            // is caught before the generic PodeCair check.
            for (int i = Linha; i >= 0; i--)
            {
                if (!Board.Tabs[Coluna, i].Visible) return true;
                if (Board.Tabs[Coluna, i].TemAlgo() && !Board.Tabs[Coluna, i].Token.Info.PodeCair) return true;
                if (Board.Tabs[Coluna, i].TemAlgo() && Board.Tabs[Coluna, i].Token.PresoPattern != string.Empty) return true;
                if (Board.Tabs[Coluna, i].TemAlgo() && Board.Tabs[Coluna, i].Token.Info.PodeCair) return false;
                if (Board.Tabs[Coluna, i].Spawn) return false;
            }

            return false;
        }

        public bool PodeCairAqui()
        {
            // All five conditions must hold: visible, no token, no Border1, no blocking token, and
            // the fall-block timer expired.
            var _podecair = Visible;
            _podecair = _podecair && Token == null;
            _podecair = _podecair && Border1 == string.Empty;
            _podecair = _podecair && !TemTokenNaoPodeCair();
            _podecair = _podecair && FallBlockedTickCount <= 0f;

            return _podecair;
        }

        public bool TemAlgo(bool OnlyPodeCair = false)
        {
            // Unity's bool conversion treats a destroyed Token as absent; with OnlyPodeCair set,
            // only tokens whose Info.PodeCair is true count.
            return Token && (!OnlyPodeCair || Token.Info.PodeCair);
        }

        public bool TemToken()
        {
            return Token && Token.Info.TipoToken == TipoToken.Token;
        }

        public void CheckCombinadosCom()
        {
            //Check for special token combinations
            if (Token && Token.PodeCombinar())
            {
                Token.CheckCombinandoCom();
            }
        }

        public bool IsBlocked()
        {
            return !Visible;
        }

        public Vector3 PositionCameraInterface()
		{
            
            // Maps the cell's world position to screen space through the board camera, then back
            // to world space through the interface camera, so effects spawned there line up over
            // the cell.
            Vector3 tabscreenposition = Board.board.BoardCamera.WorldToScreenPoint(transform.position);
	    	Vector3 tabposition = LevelInterface.instance.CameraInterface.GetComponent<Camera>().ScreenToWorldPoint(tabscreenposition);

            return tabposition;
            
        }

        /// <summary>
        /// Called by name through Invoke in KillGoldTile, so renaming it silently breaks the coin
        /// animation.
        /// </summary>
        private void SpawnCoinAnim()
        {
            // The coin spawns offset by (0, 10, 0) through GameUtils.Translate, and each call adds
            // Main.main.GoldSpecialToken to the gold statistics.
            Transform newCoinCicle = PoolManager.Pools["BoardItems"].Spawn("prefab_coin",GameUtils.Translate(PositionCameraInterface(),0,10,0),Quaternion.identity);
            newCoinCicle.GetComponent<Gold>().Animate(Main.main.GoldSpecialToken);
            Board.board.Statistics.Gold += Main.main.GoldSpecialToken;
            newCoinCicle.GetComponent<Renderer>().sortingOrder = 10;
            SoundManager.PlayCappedSFX("sfx-collect-gold-tile");
        }

        public bool PodeCairObjetoVerticalmente()
        {
            // Scans only the cells above, and the first Spawn or invisible cell gives false; at
            // Linha 0 the loop never runs, so the result is true.
            for (int i = Linha - 1; i >= 0; i--)
            {
                
                if (Board.Tabs[Coluna, i].Spawn) return false;
                if (!Board.Tabs[Coluna, i].Visible) return false;
            }

            return true;
        }

        public bool TemObjectoPodePular()
        {
            return TemAlgo() && !Token.Info.PodeCair;
        }

        public void RotacionaDireita()
        {
            // Each call turns TabSprite another 90 degrees clockwise, so four calls complete a
            // full turn.
            TabSprite.transform.eulerAngles = new Vector3(0,0,TabSprite.transform.eulerAngles.z-90);
        }

        public bool QuebraSeTiverAlgo()
        {
            if (Token && Token.Info.TipoToken == TipoToken.Box)
            {
                // The score and effects read the token's position before Despawn; a box worth
                // ScorePorToken * 5 breaks in a single hit.
                ScoreEffect.Spawn(Main.main.ScorePorToken*5, _token.transform.position);
                PoolManager.Pools["BoardItems"].Spawn("prefab_boxbreak", gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("sfx-breaking-box-tile");
                Token.Despawn();
                return true;
            }

            if (Token && Token.Info.TipoToken == TipoToken.Rock)
            {
                PoolManager.Pools["BoardItems"].Spawn("prefab_rockbreak", gameObject.transform.position, Quaternion.identity);
                SoundManager.PlaySFX("sfx-breaking-rock-tile");
                ScoreEffect.Spawn(Main.main.ScorePorToken*5, _token.transform.position);
                
                // Rocks take two hits: "rock1" turns into "rock2" through TrocaTipo, and any other
                // sprite name despawns the token. Both cases return true.
                if (Token.Info.TokenSprite == "rock1")
                {
                    Token.Info.TokenSprite = "rock2";
                    Token.TrocaTipo(Token.Info.TokenSprite);
                }
                else
                {
                    Token.Despawn();
                }

                return true;
            }

            return false;
        }

       

        public void KillWood()
        {
            SpriteWood.gameObject.SetActive(false);
            Wood = false;
            PoolManager.Pools["BoardItems"].Spawn("prefab_boxbreak", gameObject.transform.position, Quaternion.identity);
            // Each call advances the wood objective by one.
            Board.board.Objectives.Wood.Value++;
        }

        public void KillGoldTile()
        {
            SpriteGoldTile.gameObject.SetActive(false);
            // The gold sprite is hidden and the objective rises by one. The coin reward follows
            // 0.3 s later through SpawnCoinAnim.
            GoldTile--;
            Board.board.Objectives.GoldTile.Value++;
            PoolManager.Pools["BoardItems"].Spawn("SpecialTokenFound",transform.position,Quaternion.identity).GetComponent<SpecialTokenFound>().SetDestino("gold_tile");
            PoolManager.Pools["BoardItems"].Spawn("particle_explodetoken",PositionCameraInterface(),Quaternion.identity);
            Invoke("SpawnCoinAnim",0.3f);
        }

        public void KillMetalTile()
        {
            // Metal takes two hits: value 1 becomes 2 with the "metal2" sprite, and any other
            // value clears it to 0, drops a falling "metal2" sprite and advances the metal
            // objective. The sound and the score of 10 happen on both hits.
            if (MetalTile == 1)
            {
                SpriteMetal.SetSprite("metal2");
                MetalTile = 2;
                PoolManager.Pools["BoardItems"].Spawn("prefab_metalbreak", gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                MetalTile = 0;
                PoolManager.Pools["BoardItems"].Spawn("prefab_metalbreak", gameObject.transform.position, Quaternion.identity);
                SpriteMetal.gameObject.SetActive(false);
                var fall = PoolManager.Pools["BoardItems"].Spawn("FallSprite").GetComponent<FallSprite>();
                fall.sprite.SetSprite("metal2");
                fall.transform.position = transform.position;
                Board.board.Objectives.Metal.Value++;
            }

            SoundManager.PlaySFX("sfx-breaking-metal-tile");
            ScoreEffect.Spawn(10, transform.position);
        }

        public void FadeIn(float _delay)
        {
            // The alpha is forced to 0 first, so the 0.3 s tween to full alpha always starts from
            // invisible, even if the cell was already shown.
            TabSprite.color = new Color(TabSprite.color.r, TabSprite.color.g, TabSprite.color.b, 0);
            DOTween.ToAlpha(() => TabSprite.color, x => TabSprite.color = x, 1f, 0.3f).SetDelay(_delay);
        }

        public void FadeOut(float _delay)
        {
            // Fades from whatever alpha TabSprite currently has down to 0 over 0.3 s after the
            // delay.
            DOTween.ToAlpha(() => TabSprite.color, x => TabSprite.color = x, 0f, 0.3f).SetDelay(_delay);
        }

        public void ExplodeWithBomb()
        {
            if (Token)
            {
                PoolManager.Pools["BoardItems"].Spawn("token_explode", Token.transform.position, Quaternion.identity);
                // FinishBombExplosion is looked up by name on the Token component and runs 1.4 s
                // later.
                Token.Invoke("FinishBombExplosion", 1.4f);
            }
            
        }
    }
}
