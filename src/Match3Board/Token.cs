/*
 * Drives one pooled piece on a match-3 board. It links itself to a BoardTab and slides or falls
 * toward that tab every frame. It turns player touches into swaps, drawn chains or flood-filled
 * groups, depending on the board's MatchMode, and resolves matched groups into kills, bomb
 * creation or bomb explosions. The counters EmMovimento, TempoParado and TweenTickCount decide
 * when a piece may be focused, matched or dropped, and several methods read them. A piece's life
 * runs OnSpawned and Init, then FazCombinacao, KillMatch or Mata, then the Update fade,
 * BeforeDespawn and Despawn, and ends in OnDespawned, which credits level objectives. The static
 * TokenList holds every spawned piece for RandomToken.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

namespace Match3Board {

	public class Token : MonoBehaviour {

		/// <summary>
		/// The tokens this one matches with. CheckCombinandoCom fills it in swap mode, and
		/// OnTokenTouch fills it in chain and pop modes. FazCombinacao reads it one level deep to
		/// build the group to remove.
		/// </summary>
		[SerializeField] public List<Token> CombinandoCom;
		/// <summary>
		/// Hold the horizontal and vertical runs that CheckCombinandoCom finds. Despite its name,
		/// CombinandoComColuna gathers tokens on the same Linha and CombinandoComLinha gathers
		/// tokens in the same Coluna.
		/// </summary>
		private List<Token> CombinandoComColuna, CombinandoComLinha;
		public BoardTab AnexadoEm {
			get {
				return _anexadoem; 
			} 
			// The setter keeps the tab link two-way. It clears the old tab's Token only when the
			// tab really changes. It also stores the old tab in _lastanexadoem, which OnDespawned
			// reads after the link is already null.
			set {
				//guardo onde tava antes
				_lastanexadoem = _anexadoem;
				//se ja ta em algum lugar, desanexo
				if(_anexadoem != null && _anexadoem != value) {
					_anexadoem.Token = null;
				}
				//reatribuo
				_anexadoem = value;
				//se for nulo, ta sendo destruido, nao atribui
				if(_anexadoem != null) {
					_anexadoem.Token = this;
					// A fresh link counts as movement for five played frames, because Update
					// decrements EmMovimento once per frame while the board plays. Until it
					// reaches 0, PodeFocar and PodeCair return false, so a token that has just
					// landed can't be matched at once.
					EmMovimento = 5;

				}
			}
		}

		public int CombinandoComTotal {
			get {
				return CombinandoCom.Count;
			}
		}
		/// <summary>
		/// A frame countdown. Any value above 0 means the token is treated as moving. It is set to
		/// 2 on spawn, 5 on attach and 1 on every frame of sliding.
		/// </summary>
		public int EmMovimento;
		public int spriteId;
		public bool Quicando;

		public tk2dSprite tokenSprite;
		public tk2dSprite arrowSprite;
		public tk2dSprite PresoSprite;
		private Token FazendoSwapCom;
		private Token FazendoShuffleCom;
		public bool Morrendo;
		public bool MorrendoDevagar;
		/// <summary>
		/// A seconds countdown that Update lowers every frame, even past zero. PodeCair needs it at
		/// or below 0. A Blocked token whose count drops below -5 gets Mata called on it.
		/// </summary>
		public float TweenTickCount;
		public string PresoPattern {
			get {
				return _presoPattern; 
			}
			set {
				_presoPattern = value;
				PresoSprite.gameObject.SetActive(_presoPattern != string.Empty);
				if (_presoPattern != string.Empty) {
					PresoSprite.SetSprite(_presoPattern);
				}
			}
		}
		private string _presoPattern = string.Empty;
		public bool Blocked {
			get{ return _blocked; } 
			set{ 
				_blocked = value;
				// Restarting from 0 gives a newly blocked token a full five seconds before
				// Update's fallback kill. For example, a value of -3 becomes 0, so Mata is tried
				// once the count passes -5 again.
				if(_blocked && TweenTickCount < 0)
					TweenTickCount = 0;
			}
		}
		public float Alpha = 1f;
		public bool Aparecendo = true;
		private float MovimentoTime;
		public TokenInfo Info;
		public ScaleUpDown ScaleUpDown;
		public float ShinePos = -1f;
		public tk2dClippedSprite Shine;
		private int NeedCheckPrecisaQuicar;
		/// <summary>
		/// Seconds since the token last moved. TrocaPosicoes sets it to -1 and the chain path sets
		/// it to 0. TokenAcabouMover picks the lowest value as the group's centre.
		/// </summary>
		public float TempoParado;
		private bool Caindo;
		/// <summary>
		/// Ensures a token breaks the floor tile under it only once. FixedUpdate resets it on every
		/// physics step, and CheckPreso sets it when a lock absorbed the hit.
		/// </summary>
		private bool JaQuebrouCoisasEmbaixo;
		private float Rotation;
		/// <summary>
		/// Set to "bomb" on the centre token of a large match. OnDespawned reads it to create a
		/// bomb where that token stood.
		/// </summary>
		private string SpawnAoMorrer;

		private TokenSelecionadoEffect _TokenSelecionadoEffect;
		private bool _blocked;

		[SerializeField] private BoardTab _anexadoem, _lastanexadoem = null;

		/// <summary>
		/// Every token between OnSpawned and OnDespawned. RandomToken also prunes destroyed entries
		/// from it.
		/// </summary>
		public static List<Token> TokenList = new List<Token>();
		public static Token TokenFocoPoder = null;

		void Awake() {
			ScaleUpDown = gameObject.GetComponent<ScaleUpDown>();
			_TokenSelecionadoEffect = gameObject.GetComponent<TokenSelecionadoEffect>();
			tokenSprite = gameObject.GetComponent<tk2dSprite>();
			CombinandoCom = new List<Token>();
			CombinandoComLinha = new List<Token>();
			CombinandoComColuna = new List<Token>();
			_transform = transform;
		}

		void Start() {
			Shine.gameObject.SetActive(false);
		}

		void ExplodeBomb(){
			// The Morrendo guard keeps a dying bomb from exploding twice. TimeBloqueiaRotacao is
			// still set in either case.
			if (Morrendo == false) {
				// The tabs form a plus shape two cells long in each direction around the bomb,
				// nine tabs in all counting its own. Null entries, such as cells the board doesn't
				// return, are skipped in the loop.
				var tabs = new List<BoardTab>();
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna-1,AnexadoEm.Linha));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna-2,AnexadoEm.Linha));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna+1,AnexadoEm.Linha));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna+2,AnexadoEm.Linha));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna,AnexadoEm.Linha-1));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna,AnexadoEm.Linha-2));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna,AnexadoEm.Linha+1));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna,AnexadoEm.Linha+2));
				tabs.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna,AnexadoEm.Linha));

				AnexadoEm.FallBlockedTickCount = 1f;

				foreach(var tab in tabs) {
					if(tab != null && tab.Visible) {
						// Unlocked tokens are blocked at once so nothing matches or falls into the
						// blast during the 0.2 second delay. Locked tokens stay unblocked and take
						// the hit through their lock instead.
						if(tab.Token != null && tab.Token.PresoPattern == string.Empty) {
							tab.Token.Blocked = true;

						}					
						tab.Invoke("ExplodeWithBomb", 0.2f);
					}
				}
		
				var pool = PathologicalGames.PoolManager.Pools["BoardItems"];
				pool.Spawn("bomb_explode", transform.position, Quaternion.identity);

				// Turning the bomb back into a plain Token means a later Mata on it won't call
				// ExplodeBomb again.
				Info.TipoToken = TipoToken.Token;
				AnexadoEm.ExplodeWithBomb();

				SoundManager.PlaySFX("sfx-bomb-explode");

				BoardCamera.instance.GetComponent<Thinksquirrel.CShake.CameraShake>().Shake();

			}
			Board.board.TimeBloqueiaRotacao = 4f;
		}

		public void OnSpawned(){	
			// Pooled objects keep their old transform, rotation and flags, so each spawn resets
			// them here. EmMovimento 2 keeps the new token out of matches for its first played
			// frames.
			transform.eulerAngles = Vector3.zero;
			transform.localScale = Vector3.one;
			EmMovimento = 2;
			TempoParado = 0f;
			Board.board.NeedCheckQuedas = true;
			tokenSprite.SortingOrder = 5;

			Aparecendo = true;
			Morrendo = false;
			MorrendoDevagar = false;
			Blocked = false;
			TokenList.Add(this);
			tokenSprite.transform.localScale = Vector3.one;
			JaQuebrouCoisasEmbaixo = false;
			SpawnAoMorrer = string.Empty;
			Rotation = 0f;
		}

		public void OnDespawned(){
			Board.board.NeedCheckQuedas = true;	

			// Each objective is credited by comparing sprite names. Box and Rock are counted
			// separately, by sprite name and by token type.
			if(Board.board.Objectives.Token1SpriteName == tokenSprite.CurrentSprite.name) {
				Board.board.Objectives.Token1.Value++;
			}
			if(Board.board.Objectives.Token2SpriteName == tokenSprite.CurrentSprite.name) {
				Board.board.Objectives.Token2.Value++;
			}
			if(Board.board.Objectives.Token3SpriteName == tokenSprite.CurrentSprite.name) {
				Board.board.Objectives.Token3.Value++;
			}
			if(tokenSprite.CurrentSprite.name == "box1") {
				Board.board.Objectives.Box.Value++;
			}
			if(Info.TipoToken == TipoToken.Rock) {
				Board.board.Objectives.Rock.Value++;
			}

			switch(SpawnAoMorrer) {
				case "bomb":
					// Despawn has already nulled AnexadoEm, so the new bomb is placed on the last
					// tab held, taken from _lastanexadoem.
					Board.board.Tabs[_lastanexadoem.Coluna,_lastanexadoem.Linha].SpawnToken(true, TipoToken.Bomb);
					break;
			}
			// Also resets _lastanexadoem to null, because the setter copies the current link,
			// which Despawn has already cleared.
			AnexadoEm = null;
			CombinandoCom.Clear();
			CombinandoComColuna.Clear();
			CombinandoComLinha.Clear();

			TokenList.Remove(this);
		}

		public static Token RandomToken() {
			var candidates = new List<Token>();
			// The loop walks backward so that RemoveAt on a destroyed entry doesn't shift
			// unvisited items. At least one token must pass PodeCair, or the final pick has
			// nothing to index.
			for(int i = TokenList.Count-1; i >= 0; --i) {
				var teste = TokenList[i];
				if(teste == null){
					TokenList.RemoveAt(i);
				}else if(teste.PodeCair()) {
					candidates.Add(teste);
				}
			}

			var onFloorTiles = new List<Token>();
			foreach(var t in candidates) {
				// Tokens on wood, metal or gold floor tiles are preferred, so the pick lands on a
				// tile that can still be broken.
				if(t.AnexadoEm.Wood || t.AnexadoEm.MetalTile>0 || t.AnexadoEm.GoldTile>0) {
					onFloorTiles.Add(t);
				}
			}
			if(onFloorTiles.Count>0) {
				return onFloorTiles[Random.Range(0, onFloorTiles.Count)];
			}else{
				return candidates[Random.Range(0, candidates.Count)];
			}
		}

		public void OnTokenTouch(ref Token _LastTokenTouched, ref List<Token> _TokensSelecionados)
		{

			// A touched bomb explodes first, and the touch then goes on to power-up and match-mode
			// handling.
			if(Info.TipoToken == TipoToken.Bomb) {
				ExplodeBomb();
			}

			if( UsePowerUp.PoderSelecionado != null )
			{
				Board.board.TokenEmFoco = this;
				// Only these three powers consume the touch and return. Any other selected power
				// falls through to the match-mode switch below.
				switch( UsePowerUp.PoderSelecionado.PowerUp.PowerType )
				{
				case PowerType.Katana:
					UsePowerUp.PoderSelecionado.UseSelectedPower();
					return;
					
				case PowerType.Kunai:
					UsePowerUp.PoderSelecionado.UseSelectedPower();
					return;

				case PowerType.Dragon:
					UsePowerUp.PoderSelecionado.UseSelectedPower();
					return;
				}
			}

			switch (Board.board.MatchMode) {
				case MatchMode.mmSwap:
					// Swap by taps: the first tap remembers the token. A second tap on an
					// orthogonal neighbour swaps the two, and a tap anywhere else becomes the new
					// remembered token.
					if (PodeFocar()) {
						if (EstaDoLadinho(_LastTokenTouched)) {
							TrocaPosicoes(_LastTokenTouched);
							_LastTokenTouched = null;
						} else {
							_LastTokenTouched = this;
						}
					}

					break;
				case MatchMode.mmChain:

					// Ending a chain of three or more hands the whole selection to the last
					// selected token's CombinandoCom. Its TempoParado is set to 0 so that
					// TokenAcabouMover favours it as the score position.
					if (_TokensSelecionados.Count >= 3) {
                        _TokensSelecionados[_TokensSelecionados.Count - 1].CombinandoCom.AddRange(_TokensSelecionados);
						_TokensSelecionados[_TokensSelecionados.Count - 1].TempoParado = 0f;
						_TokensSelecionados.Clear();
						FazCombinacao();

						Board.board.NeedCheckQuedas = true;
						Board.board.Statistics.Movements++;
					}else {
						// A chain shorter than three is dropped, and the touch starts a new one if
						// this token is focusable.
						_TokensSelecionados.Clear();

						if (PodeFocar())
							_TokensSelecionados.Add(this);
					}

					break;
				case MatchMode.mmPop:
					if(UsePowerUp.PoderSelecionado == null) {
						// The selection is rebuilt by flood fill from this token, so pop mode
						// never depends on an earlier drag.
						OnTokenTouchEnter(ref _LastTokenTouched, ref _TokensSelecionados);
						if(_TokensSelecionados.Count >= 3) {
							CombinandoCom.AddRange(_TokensSelecionados);
							TempoParado = 0f;
							Board.board.NeedCheckQuedas = true;
							Board.board.Statistics.Movements++;
							FazCombinacao();
						} else {
							SoundManager.PlaySFX(SoundManager.Load("sfx-wrong-move"));
						}
					}
					break;
			}

		}

		public void OnTokenTouchEnter(ref Token _LastTokenTouched, ref List<Token> _TokensSelecionados)
		{
			switch( Board.board.MatchMode)
			{
			// Swap by drag: entering an orthogonal neighbour of the remembered token swaps them.
			// Entering any other token leaves the selection unchanged.
			case MatchMode.mmSwap:
				if(PodeFocar())
				{
					ShinePos = 0f;
					if (_LastTokenTouched != null) 
					{
						if (EstaDoLadinho(_LastTokenTouched)) 
						{
							TrocaPosicoes (_LastTokenTouched);
							_LastTokenTouched = null;
						} else {
							return;
						}

					}
				}
				break;

			case MatchMode.mmChain:
				// Entering a rock or other non-playable type cancels the whole chain.
				if (Info.TipoToken != TipoToken.Token && Info.TipoToken != TipoToken.Bomb) {
					_TokensSelecionados.Clear();
					break;
				}

				if (_TokensSelecionados.Count <= 0) {
					break;
				}

				// Dragging back onto a token already in the chain cuts off every token after it.
				// For a chain [A,B,C,D], re-entering B leaves [A,B].
				if (_TokensSelecionados.Contains(this)) {
					int indice = _TokensSelecionados.IndexOf(this);
					_TokensSelecionados.RemoveRange(indice + 1, _TokensSelecionados.Count - indice - 1);
					break;
				}

				var ultimoToken = _TokensSelecionados[_TokensSelecionados.Count - 1];

				// By operator precedence, a bomb may join any chain, while a normal token must
				// share the sprite of the chain's first token.
				if (!(_TokensSelecionados[0].spriteId == spriteId && Info.TipoToken == TipoToken.Token || Info.TipoToken == TipoToken.Bomb)) {
					break;
				}

				if (!EstaDoLadinho(ultimoToken)) {
					break;
				}

				// The arrow on the previous token points toward this one. If the previous token is
				// one column to the left, the arrow sits 25 units right at angle 0, and the other
				// three cases rotate it by 180, 270 or 90 degrees.
				ultimoToken.arrowSprite.gameObject.SetActive(true);
				if (ultimoToken.AnexadoEm.Coluna == AnexadoEm.Coluna-1) {
					ultimoToken.arrowSprite.transform.localEulerAngles = new Vector3(0,0,0);
					ultimoToken.arrowSprite.transform.localPosition = new Vector3(25,0,0);
				}
				if (ultimoToken.AnexadoEm.Coluna == AnexadoEm.Coluna+1) {
					ultimoToken.arrowSprite.transform.localEulerAngles = new Vector3(0,0,180);
					ultimoToken.arrowSprite.transform.localPosition = new Vector3(-25,0,0);
				}
				if (ultimoToken.AnexadoEm.Linha == AnexadoEm.Linha-1) {
					ultimoToken.arrowSprite.transform.localEulerAngles = new Vector3(0,0,270);
					ultimoToken.arrowSprite.transform.localPosition = new Vector3(0,-25,0);
				}
				if (ultimoToken.AnexadoEm.Linha == AnexadoEm.Linha+1) {
					ultimoToken.arrowSprite.transform.localEulerAngles = new Vector3(0,0,90);
					ultimoToken.arrowSprite.transform.localPosition = new Vector3(0,25,0);
				}

				_TokensSelecionados.Add(this);
				break;

			case MatchMode.mmPop:
				_TokensSelecionados.Clear ();
				// A tapped bomb, a tweening token or a blocked token starts no group. Any group
				// under three is cleared so the caller sees an empty selection.
				if (Info.TipoToken != TipoToken.Bomb && !DOTween.IsTweening(transform) && !Blocked)
					SelecionaVizinhos (ref _TokensSelecionados);
				if (_TokensSelecionados.Count < 3)
				    _TokensSelecionados.Clear();
				break;
			}
		}

		/// <summary>
		/// Recursive depth-first flood fill over orthogonal neighbours with the same spriteId. The
		/// Contains check at entry stops it from revisiting tokens and looping. It uses
		/// PodeCombinar, which skips the PresoPattern check, so locked tokens can join a pop group.
		/// </summary>
		public void SelecionaVizinhos(ref List<Token> _TokenSelecionados)
		{		                              
			if (_TokenSelecionados.Contains (this)){
				return;
			}
			
			if (!PodeCombinar () || DOTween.IsTweening(transform)) {
				return;
			}
			
			_TokenSelecionados.Add (this);

			var vizinho = Board.board.BoardTokenInColunaLinha (AnexadoEm.Coluna - 1, AnexadoEm.Linha);
			if (vizinho != null && vizinho.PodeCombinar() && !DOTween.IsTweening(vizinho.transform) && vizinho.spriteId == spriteId)
				vizinho.SelecionaVizinhos (ref _TokenSelecionados);


			vizinho = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna+1, AnexadoEm.Linha);
			if (vizinho != null && vizinho.PodeCombinar() && !DOTween.IsTweening(vizinho.transform) && vizinho.spriteId == spriteId)
				vizinho.SelecionaVizinhos (ref _TokenSelecionados);


			vizinho = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha-1);
			if (vizinho != null && vizinho.PodeCombinar() && !DOTween.IsTweening(vizinho.transform) && vizinho.spriteId == spriteId)
				vizinho.SelecionaVizinhos (ref _TokenSelecionados);


			vizinho = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha+1);
			if (vizinho != null && vizinho.PodeCombinar() && !DOTween.IsTweening(vizinho.transform) && vizinho.spriteId == spriteId)
				vizinho.SelecionaVizinhos (ref _TokenSelecionados);
		}
		private void TrocaPosicoes(Token trocaCom,bool Voltando = false) {
			Board.board.ParadoTickCount = 0f;
			FazendoSwapCom = trocaCom;
			trocaCom.FazendoSwapCom = this;
			trocaCom.TempoParado = -1f;
			TempoParado = -1f;
			var a = trocaCom.AnexadoEm;
			var b = AnexadoEm;
			// Both links are cleared before reassigning. Otherwise, setting trocaCom to b while it
			// still held a would make the setter clear a.Token, which had just been given to this
			// token.
			trocaCom.AnexadoEm = null;
			AnexadoEm = null;
			AnexadoEm = a;
			trocaCom.AnexadoEm = b;

			// A swap back after a failed move undoes its move count, so a rejected swap adds
			// nothing.
			if (!Voltando) {
				Board.board.Statistics.Movements++;
			} else {
				Board.board.Statistics.Movements--;
			}

			// Only the forward swap calls AcabouSwap when it ends. The return swap has no
			// callback, so it can't trigger another check and return.
			if (Voltando == false) {
				transform.DOMove(trocaCom.gameObject.transform.position, 0.2f)
					.SetEase(Ease.OutSine)
					.OnComplete(AcabouSwap);
			} else {
				transform.DOMove(trocaCom.gameObject.transform.position, 0.2f)
					.SetEase(Ease.OutSine);
			}
			trocaCom.transform.DOMove(transform.position, 0.2f)
				.SetEase(Ease.OutSine);
			
			TweenTickCount = 0.2f;
		}

		/// <summary>
		/// Runs on the token that started the swap. If neither token forms a line, a bomb on either
		/// side explodes in place of the swap back. Otherwise both run lists are cleared and
		/// Board.board.NeedCheckCombinations is set, so the board resolves the matches.
		/// </summary>
		private void AcabouSwap() {
			CheckCombinandoCom();
			FazendoSwapCom.CheckCombinandoCom();

			if (CombinandoComTotal == 0 && FazendoSwapCom.CombinandoComTotal == 0) {
				
				if (Info.TipoToken == TipoToken.Bomb) {
					ExplodeBomb();
				} else {
					if (FazendoSwapCom.Info.TipoToken == TipoToken.Bomb) { 
						FazendoSwapCom.ExplodeBomb();
					} else {
						TrocaPosicoes(FazendoSwapCom,true);
						FazendoSwapCom.FazendoSwapCom = null;
						FazendoSwapCom = null;
						SoundManager.PlaySFX(SoundManager.Load("sfx-wrong-move"));
					}
				}
				
			} else {
				FazendoSwapCom.CombinandoCom.Clear();
				CombinandoCom.Clear();		
				FazendoSwapCom.FazendoSwapCom = null;
				FazendoSwapCom = null;
				Board.board.NeedCheckCombinations = true;
			}
		}

		/// <summary>
		/// True only for the four orthogonal neighbours. Diagonal tokens, a null token or one with
		/// no tab return false.
		/// </summary>
		private bool EstaDoLadinho(Token tokenSelecionado) {
			if (tokenSelecionado == null)
				return false;
			BoardTab teste = tokenSelecionado.AnexadoEm;
			
			if (teste != null) {
				if (teste.Coluna == AnexadoEm.Coluna && teste.Linha == AnexadoEm.Linha-1) {
					return true;
				}
				if (teste.Coluna == AnexadoEm.Coluna-1 && teste.Linha == AnexadoEm.Linha) {
					return true;
				}
				if (teste.Coluna == AnexadoEm.Coluna && teste.Linha == AnexadoEm.Linha+1) {
					return true;
				}
				if (teste.Coluna == AnexadoEm.Coluna+1 && teste.Linha == AnexadoEm.Linha) {
					return true;
				}	
			}

			return false;
		}
		
		
		public void CheckCombinandoCom() {
			// Runs only in swap mode. Chain and pop modes build CombinandoCom from the touch
			// selection instead.
			if (Board.board.MatchMode != MatchMode.mmSwap) {
				return;
			}
			CombinandoCom.Clear ();
			CombinandoComColuna.Clear ();
			CombinandoComLinha.Clear ();

			BoardTab boardTab;
			// Scans outward from this token and stops at the first tab that is empty, unmatchable
			// or a different sprite. The loops cover columns 1 to TotalColunas-2 and rows 1 to
			// TotalLinhas-2.
			for (int i = AnexadoEm.Coluna-1; i > 0; i--) {
				boardTab = Board.board.Tabs[i, AnexadoEm.Linha];
				if (boardTab.TemAlgo(false) && boardTab.Token.PodeCombinar() && boardTab.Token.spriteId == spriteId) {					
					CombinandoComColuna.Add(boardTab.Token);
					if (boardTab.Token.Aparecendo) {
						boardTab.Token.Aparecendo = false;
					}
				} else {
					break;
				}
			}
			for (int i = AnexadoEm.Coluna+1; i < (Board.board.Info.TotalColunas-1); i++) {
				boardTab = Board.board.Tabs[i, AnexadoEm.Linha];
				if (boardTab.TemAlgo(false) && boardTab.Token.PodeCombinar() && boardTab.Token.spriteId == spriteId) {					
					CombinandoComColuna.Add(boardTab.Token);
					if (boardTab.Token.Aparecendo) {
						boardTab.Token.Aparecendo = false;
					}
				} else {
					break;
				}
			}

			// A run counts only if it holds at least two other tokens, which makes three in a line
			// with this one. For a token at column 4 with the same sprite at columns 3 and 5, the
			// run keeps two tokens. With only column 3 matching, the run is cleared.
			if (CombinandoComColuna.Count < 2) {
				CombinandoComColuna.Clear();
			}

			for (int i = AnexadoEm.Linha-1; i > 0; i--) {
				boardTab = Board.board.Tabs[AnexadoEm.Coluna, i];
				if (boardTab.TemAlgo(false) && boardTab.Token.PodeCombinar() && boardTab.Token.spriteId == spriteId) {					
					CombinandoComLinha.Add(boardTab.Token);
					if (boardTab.Token.Aparecendo) {
						boardTab.Token.Aparecendo = false;
					}
				} else {
					break;
				}
			}
			for (int i = AnexadoEm.Linha+1; i < (Board.board.Info.TotalLinhas-1); i++) {
				boardTab = Board.board.Tabs[AnexadoEm.Coluna, i];
				if (boardTab.TemAlgo(false) && boardTab.Token.PodeCombinar() && boardTab.Token.spriteId == spriteId) {					
					CombinandoComLinha.Add(boardTab.Token);
					if (boardTab.Token.Aparecendo) {
						boardTab.Token.Aparecendo = false;
					}
				} else {
					break;
				}
			}

			if (CombinandoComLinha.Count < 2) {
				CombinandoComLinha.Clear();
			}

			CombinandoCom.AddRange(CombinandoComColuna);
			CombinandoCom.AddRange(CombinandoComLinha);

		} // Fim do junta as combinações.
		
		public bool PodeCombinar() {
			return PodeFocar (false);
		}
		
		/// <summary>
		/// Focusing needs the token at rest, alive, unblocked, fully appeared, not bouncing and of
		/// a type that can fall. The full check also needs it unlocked. PodeCombinar skips that
		/// last test, so locked tokens can still take part in matches.
		/// </summary>
		public bool PodeFocar(bool _ChecagemCompleta = true) {
			bool retornar = EmMovimento == 0;
			
			if (retornar == true) {
				retornar = Morrendo == false && Blocked == false;
			}
			
			if (retornar == true) {
				retornar = !Aparecendo && !Quicando && Info.PodeCair;
			}
			
			if (_ChecagemCompleta == true) {
				retornar = retornar && PresoPattern == string.Empty;
			}
			
			return retornar;
		}

		private Transform _transform;

		public void FixedUpdate () {

			JaQuebrouCoisasEmbaixo = false;
			// The selection effect stays on while the token is the board's selected token, either
			// touched token, or a member of either selection list.
			_TokenSelecionadoEffect.enabled = AnexadoEm != null && (Board.board.TokenSelecionado == this || Board.board.TokenTouch1 == this || Board.board.TokenTouch2 == this || Board.board.TokensSelecionados1.Contains(this) || Board.board.TokensSelecionados2.Contains(this));

			if (Board.board.MatchMode == MatchMode.mmChain) {
				// In chain mode, every token in a selection shows its arrow except the last one,
				// which has nothing after it to point to.
				arrowSprite.gameObject.SetActive (Board.board.TokensSelecionados1.Contains (this) && Board.board.TokensSelecionados1 [Board.board.TokensSelecionados1.Count - 1] != this || Board.board.TokensSelecionados2.Contains (this) && Board.board.TokensSelecionados2 [Board.board.TokensSelecionados2.Count - 1] != this);
			}

			// Negating the board's rotation keeps the token upright on screen as the board turns,
			// and Rotation adds a tweened spin on top. For example, a board at z 90 with Rotation
			// 0 gives the token a local z of -90.
			Vector3 angles = -new Vector3(Board.board.cachedTransform.localEulerAngles.x,Board.board.cachedTransform.localEulerAngles.y,Board.board.cachedTransform.localEulerAngles.z+Rotation);
			if (_transform.localEulerAngles != angles) _transform.localEulerAngles = angles;

			if (TokenFocoPoder == this && TweenTickCount <= 0)
				Treme(true);
		}

		void Update () {
			TweenTickCount -= Time.deltaTime;

			if (Blocked == true) {
				// A fallback kill for tokens that stay blocked more than five seconds past their
				// tween. Mata can return false, for example while the token is still moving, so it
				// is tried again each frame.
				if (TweenTickCount < -5f) {
					Mata();
				}
			}

			if (AnexadoEm != null) {

				// The token's alpha follows its tab's alpha times its own fade, and the lock
				// overlay copies the result.
				if (tokenSprite.color.a != AnexadoEm.TabSprite.color.a * Alpha) {
					tokenSprite.color = new Color(tokenSprite.color.r, tokenSprite.color.g, tokenSprite.color.b, AnexadoEm.TabSprite.color.a * Alpha);
					PresoSprite.color = tokenSprite.color;
				}
			}

			if (TempoParado < 0.2f) {
				TempoParado += Time.deltaTime;
				// Crossing 0.2 seconds of rest asks the board to check for matches and drops once.
				// A token at 0.19 that gets a 0.02 second frame reaches 0.21 and raises both
				// flags, and after that only the else branch runs.
				if (TempoParado > 0.2f) {
					Board.board.NeedCheckCombinations = true;
					Board.board.NeedCheckQuedas = true;
				}
			} else {
				TempoParado += Time.deltaTime;
			}
			
			if (EmMovimento > 0) {
				MovimentoTime += Time.deltaTime;
			} else if (MovimentoTime > 0) {
				MovimentoTime -=Time.deltaTime;
			} else {
				MovimentoTime = 0f;
			}
			
			// While the board isn't playing, everything below stays frozen: frame counters, fades
			// and sliding.
			if (!Board.board.isPlaying()) {
				return;
			}
			
			if (EmMovimento > 0) {
				EmMovimento--;
			}
			
			if (Morrendo == true) {
				// A slow death fades at a quarter of the speed. With FadeOutSpeed 2, alpha goes
				// from 1 to 0 in 0.5 seconds, or in 2 seconds when slow.
				Alpha -= Time.deltaTime * (Board.board.Configuration.FadeOutSpeed / (MorrendoDevagar ? 4 : 1));
				if (Alpha <= 0) {
                    BeforeDespawn(true, true);
                    Despawn();
					Board.board.NeedCheckQuedas = true;
				}
			}
			
			if (Aparecendo == true) {
				Alpha += Time.deltaTime * Board.board.AparecendoSpeed * 2f;
				if (Alpha > 1) {
					Alpha = 1;
					Aparecendo = false;
					Board.board.NeedCheckQuedas = true;
					// A bomb keeps its TweenTickCount from Init, so it stays out of PodeCair until
					// its scale-in tween ends.
					if (Info.TipoToken != TipoToken.Bomb) {
						TweenTickCount = 0;
					}
					
				}
			}
			// The token slides toward its tab only when the board isn't rotating, the token isn't
			// blocked and no shuffle tween is moving it. Overshoot is clamped to the tab's x.
			if (_anexadoem != null && Board.board.Rotating == RotatingStatus.NoRotate && Blocked == false && FazendoShuffleCom == null) {
				if (_transform.position.x != AnexadoEm.cachedTransform.position.x) {
					if (_transform.position.x < AnexadoEm.cachedTransform.position.x) {
						_transform.Translate(Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0f, 0f);
						Board.board.ParadoTickCount = 0f;
						if (_transform.position.x > AnexadoEm.cachedTransform.position.x) {
							_transform.position = new Vector3(AnexadoEm.cachedTransform.position.x, _transform.position.y, _transform.position.z);
						}
					} else {
						_transform.Translate(-Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0f, 0f);
						Board.board.ParadoTickCount = 0f;
						if (_transform.position.x < AnexadoEm.cachedTransform.position.x) {
							_transform.position = new Vector3(AnexadoEm.cachedTransform.position.x, _transform.position.y, _transform.position.z);
						}
					}
					EmMovimento = 1;
					TempoParado = 0f;
					Board.board.NeedCheckQuedas = true;
				}

				if (Quicando == false) {
					if (_transform.position.y != AnexadoEm.cachedTransform.position.y) {
						// Above the tab, the token falls at QuedaSpeed and snaps onto the tab on
						// overshoot. A token dropped by Derruba also plays the landing sound
						// there.
						if (_transform.position.y > AnexadoEm.cachedTransform.position.y) {
							_transform.Translate(0f, -Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0f);
							if (_transform.position.y < AnexadoEm.cachedTransform.position.y) {
								Board.board.ParadoTickCount = 0f;
								_transform.position = new Vector3(_transform.position.x, AnexadoEm.cachedTransform.position.y, _transform.position.z);
								if (Caindo) {
									NeedCheckPrecisaQuicar = 2;
								}
								SoundManager.PlayCappedSFX("sfx-token-move", "sfx-token-move", float.MaxValue, float.MaxValue);

								Caindo = false;
							}
						} else {
							Board.board.ParadoTickCount = 0f;
							// Below the tab, the token rises at a fixed 300 units per second,
							// capped 30 units above the tab. On the next frame it is above the tab
							// and falls back, which gives a small overshoot on the way up.
							_transform.Translate(0, Time.deltaTime * 300f, 0);
							if (_transform.position.y > AnexadoEm.cachedTransform.position.y + 30f) {

								_transform.position = new Vector3(_transform.position.x, AnexadoEm.cachedTransform.position.y + 30f, _transform.position.z);
							}
						}

						// Any movement on this frame restarts the rest timer and marks the token
						// as moving, so it can't match until it settles.
						TempoParado = 0f;
						Board.board.NeedCheckQuedas = true;
						EmMovimento = 1;
					}
				}
			}		
		}
		
		private void StopBounce() {
			Quicando = false;
			EmMovimento = 1;
		}

		/// <summary>
		/// Blocks the token and, for a normal token, breaks one floor layer under it: wood first,
		/// then metal, then gold. CriaPowerUp spawns the dust effect and, where a matching unlocked
		/// power isn't yet ready, a fill effect. QuebraLaterais breaks whatever sits on the four
		/// neighbouring tabs.
		/// </summary>
		public void BeforeDespawn(bool CriaPowerUp = true, bool QuebraLaterais = true) {
            Blocked = true;
			ShinePos = -1f;
			Board.board.HintTickCount = 0f;

            if (Info.TipoToken == TipoToken.Token && !JaQuebrouCoisasEmbaixo && AnexadoEm != null) {
                if (AnexadoEm.Wood) {
                    AnexadoEm.KillWood();
                } else if (AnexadoEm.MetalTile > 0) {
                    AnexadoEm.KillMetalTile();
                } else if (AnexadoEm.GoldTile > 0) {
                    AnexadoEm.KillGoldTile();
                }
				JaQuebrouCoisasEmbaixo = true;
			}

			//efeito quebradinho
			if(CriaPowerUp) {
				var boardItems = PoolManager.Pools["BoardItems"];
				var poeira = boardItems.Spawn("TokenMatchEffect", AnexadoEm.transform.position, Quaternion.identity);
				poeira.GetComponent<Renderer> ().sortingOrder = 4;

				var destino = PowerUp.getDestino (gameObject.GetComponent<tk2dSprite> ().CurrentSprite.name);
				if (destino != null && destino.Unlocked && !destino.ReadForUse) {
					// The tab's world position goes through the board camera to screen space, then
					// through the interface camera back to world space, so the fill effect starts
					// over the token on the interface layer.
					var posicao = Board.board.BoardCamera.WorldToScreenPoint (AnexadoEm.transform.position);
					posicao = LevelInterface.instance.CameraInterface.GetComponent<Camera> ().ScreenToWorldPoint (posicao);
					var token = boardItems.Spawn ("TokenMatchFillPower", posicao, Quaternion.identity);
					token.GetComponent<TokenMatchFillPower> ().SetDestino (destino);
					token.GetComponent<Renderer> ().sortingOrder = 10;
				}
			}

			//quebrar as de embaixo e de cima tb!!!
			if (Info.TipoToken == TipoToken.Token && QuebraLaterais) {
				var vizinhos = new List<BoardTab> { AnexadoEm.Left, AnexadoEm.Right, AnexadoEm.Top, AnexadoEm.Down };

				foreach (var tabLado in vizinhos) {
					if(tabLado != null)
						tabLado.QuebraSeTiverAlgo();
				}
			}
		}

        public void Despawn() {
			// The IsSpawned guard makes repeated calls harmless, such as a tween callback after
			// the fade has already despawned the token. Clearing AnexadoEm first stores the tab in
			// _lastanexadoem for OnDespawned.
			if(PoolManager.Pools["BoardItems"].IsSpawned(transform)) {
                AnexadoEm = null;
                SoundManager.PlayCappedSFX("sfx-match-token1", "sfx-match-token1", float.MaxValue, float.MaxValue);
                PoolManager.Pools["BoardItems"].Despawn(transform);
            }
		}
		
		public void Init(BoardTab _startat, bool FadeIn, TipoToken _tipo) {
			Info.Configure(_tipo);
			AnexadoEm = _startat;

			// The token is placed 10 units in front of the tab in z so it draws over the tab.
			transform.position = new Vector3(AnexadoEm.transform.position.x, AnexadoEm.transform.position.y, AnexadoEm.transform.position.z - 10f);
			TrocaTipo(Info.TokenSprite);
			Alpha = 0f;
			gameObject.transform.parent = Board.board.transform;
			if(FadeIn) {
	            Aparecendo = true;
			}else {
				Aparecendo = false;
				Alpha = 1f;
			}
			// A bomb grows from zero scale over 0.5 seconds. TweenTickCount matches that time so
			// the bomb can't fall while growing.
			if(_tipo == TipoToken.Bomb) {
				gameObject.transform.localScale = new Vector3(0f,0f,1f);
				gameObject.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBounce);
				TweenTickCount = 0.5f;
			}
		}
		
		/// <summary>
		/// Same rest tests as the full PodeFocar, with one more: any running tween, tracked by
		/// TweenTickCount, must be over.
		/// </summary>
		public bool PodeCair() {
			bool retornar = Aparecendo == false && Morrendo == false && Blocked == false && EmMovimento == 0;
			
			if (retornar == true) {
				retornar = Quicando == false && Info.PodeCair && PresoPattern == string.Empty;
			}
			
			if (retornar == true) {
				retornar = TweenTickCount <= 0;
			}
			
			return retornar;
		}
		
		public void Desanexa() {
			// The setter also clears the tab's Token and stores the tab in _lastanexadoem. This
			// method needs the token to be attached.
			AnexadoEm.Token = null;
			AnexadoEm = null;
		}

		public void FazCombinacao() {

			Board.board.ParadoTickCount = 0f;
			List<Token> grupo = new List<Token>();
			
			grupo.Add (this);
			
			// The group is built from this token plus every member of each partner's own
			// CombinandoCom. In swap mode a partner's list includes this token's row or column
			// mates, and duplicates are skipped.
			foreach (Token combinador in CombinandoCom) {
				foreach (Token combinado in combinador.CombinandoCom) {
					if (grupo.Contains(combinado) == false) {
						grupo.Add (combinado);
					}
				}
			}

			Board.board.Statistics.Matchs++;

			CombinandoCom.Clear();

			Main.main.SaveData.Statistics.TotalMatchs++;
			Main.main.SaveData.Statistics.TotalTokens += grupo.Count;

			// Five or more tokens with no bomb and no locked token make a bomb. The others fly
			// into the centre token, and that token despawns with SpawnAoMorrer set to "bomb".
			// BeforeDespawn(false,false) skips dust, power fill and side breaks for this path.
			if (grupo.Count >= 5 && !TemBomba(grupo) && !TemPreso(grupo)) {
                Token kamikaze = TokenAcabouMover(grupo);
				foreach (Token combinador in grupo) {
					if (combinador.Blocked == false) {
						combinador.CombinandoCom.Clear();
						combinador.CombinandoComLinha.Clear();
						combinador.CombinandoComColuna.Clear();
						combinador.BeforeDespawn(false,false);
						combinador.transform.Translate(0,0,-50);
					    combinador.transform.DOScale(new Vector3(1.2f,1.2f,1.2f),0.2f).SetEase(Ease.InOutSine);
					    combinador.transform.DOScale(new Vector3(0.2f,0.2f,0.2f),0.3f).SetEase(Ease.OutSine).SetDelay(1f);
                        if (combinador.transform.position.x < transform.position.x) {
                            combinador.transform.DOLocalRotate(new Vector3(0,0,-360), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine).SetDelay(0.3f);
                        } else {
                            combinador.transform.DOLocalRotate(new Vector3(0,0,360), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine).SetDelay(0.3f);
                        }
                        if (combinador != kamikaze) {
                            combinador.transform.DOMove(kamikaze.transform.position.Translate(0,0,-10), 1f, false).SetEase(Ease.InBack).OnComplete(combinador.Despawn).SetDelay(0.2f);
                        }
                        // TweenTickCount covers the one-second flight so none of these tokens can
                        // fall or be picked while they are animating.
                        combinador.TweenTickCount = 1f;
					}
				}
				kamikaze.SpawnAoMorrer = "bomb";
                kamikaze.transform.DOMove(kamikaze.transform.position.Translate(0,0,-10), 1f, false).SetEase(Ease.InBack).OnComplete(kamikaze.Despawn);
                PoolManager.Pools["BoardItems"].Spawn("prefab_bombcreate", kamikaze.transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
                Transform _particle = PoolManager.Pools["BoardItems"].Spawn("prefab_bombcreate", kamikaze.transform.position, Quaternion.identity);
                _particle.GetComponent<ParticleSystem>().Play();
				SoundManager.PlaySFX("sfx_generate_bomb", false, 1f);
				SoundManager.PlaySFX("sfx-bonus-powerup-create");
			} else {
				Token kamikaze = TokenAcabouMover(grupo);

				// The score scales with group size. Three tokens with ScorePorToken 10 score
				// (1+3)*10 = 40, shown at the centre token.
				ScoreEffect.Spawn((1+grupo.Count) * Main.main.ScorePorToken, kamikaze.transform.position);

				foreach (Token combinador in grupo) {
					combinador.KillMatch();
					combinador.CombinandoCom.Clear();
					combinador.CombinandoComLinha.Clear();
					combinador.CombinandoComColuna.Clear();
				}
			}
		}

		private bool TemPreso(List<Token> tokensAMatar) {
			foreach (Token token in tokensAMatar) {
				if (token.PresoPattern != string.Empty) {
					return true;
				}
			}
			return false;
		}

		private bool TemBomba(List<Token> tokensAMatar) {
			foreach (Token token in tokensAMatar) {
				if (token.Info.TipoToken == TipoToken.Bomb) {
					return true;
				}
			}
			return false;
		}
		
		public void TweenRotation(float Value) {
			Rotation = Value;
		}

		/// <summary>
		/// Picks the token with the lowest TempoParado, meaning the one that stopped most recently.
		/// Because of &lt;=, ties go to the later list entry: values [0.5, 0, 0] pick index 2.
		/// </summary>
		private Token TokenAcabouMover(List<Token> tokensAMatar)
		{
			var acabou = tokensAMatar[0];
			foreach (var teste in tokensAMatar)
			{
				if (teste.TempoParado <= acabou.TempoParado)
					acabou = teste;
			}
			return acabou;
		}

		/// <summary>
		/// A locked token loses a lock layer and survives. A blocked token is already going.
		/// Otherwise Morrendo stays false during the 0.3 second shrink, so Update doesn't fade the
		/// token yet, and becomes true when the shrink ends, which starts the fade and despawn.
		/// </summary>
		private void KillMatch() {
			if (CheckPreso()) {
				return;
			}
			if (Blocked) {
				return;
			}
			if (Mata() == true) {
				ScaleUpDown.Active = false;
				Morrendo = false;
				transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack)
					.OnComplete(()=>{ Morrendo = true; });
				TweenTickCount = 0.5f;
			}
		}

		/// <summary>
		/// Returns true whenever a lock was present, whether or not a layer came off. ice1 breaks
		/// in one hit, while chain1 needs two: chain1 becomes chain2, then chain2 clears and
		/// credits the Chain objective.
		/// </summary>
		private bool CheckPreso() {
			if (PresoPattern != string.Empty) {
				if (PresoPattern == "ice1") {
					PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("prefab_icebreak", AnexadoEm.PositionCameraInterface(), Quaternion.identity);
					SoundManager.PlaySFX("sfx-breaking-ice-tile");
					ScoreEffect.Spawn(Main.main.ScorePorToken * 10, transform.position);
					Board.board.Objectives.Ice.Value++;
					PresoPattern = string.Empty;
				}
				if (PresoPattern == "chain1") {
					PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("prefab_chainbreak", AnexadoEm.PositionCameraInterface(), Quaternion.identity);
					PresoPattern = "chain2";
					SoundManager.PlaySFX("sfx-breaking-chain-tile");
					ScoreEffect.Spawn(Main.main.ScorePorToken * 5, transform.position);
				} else if (PresoPattern == "chain2") {
					PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("prefab_chainbreak", AnexadoEm.PositionCameraInterface(), Quaternion.identity);
					PresoPattern = string.Empty;
					SoundManager.PlaySFX("sfx-breaking-chain-tile");
					ScoreEffect.Spawn(Main.main.ScorePorToken * 5, transform.position);
					Board.board.Objectives.Chain.Value++;
				}
				JaQuebrouCoisasEmbaixo = true;
				return true;
			}
			return false;
		}
		
		public bool Mata(bool _devagar = false) {
			if (CheckPreso()) {
				return false;
			}
			// An appearing or moving token refuses to die and returns false. Callers such as
			// Update's blocked timer or KillMatch then leave it alive.
			if (Aparecendo || EmMovimento > 0) {
				return false;
			}

			if (Info.TipoToken == TipoToken.Bomb) {
				ExplodeBomb();
			}

			Morrendo = true;
			MorrendoDevagar = _devagar;
			Blocked = true;
			SoundManager.PlayCappedSFX("sfx-match-token1", "sfx-match-token1", float.MaxValue, float.MaxValue);
			return true;
		}
		
		/// <summary>
		/// An empty name picks a random sprite from the board's AvailableTokens and hides the bomb
		/// glow. A given name shows the glow only for "bomb". spriteId is read after SetSprite, and
		/// all same-kind matching compares it.
		/// </summary>
		public void TrocaTipo(string _tokenname = "") {
		    string gerado;
            if (_tokenname == string.Empty) {
			    gerado = Board.board.AvailableTokens[Random.Range(0, Board.board.AvailableTokens.Count)];
			    gameObject.transform.Find("BombGlow").gameObject.SetActive(false);  
			} else {
                gerado = _tokenname;
                gameObject.transform.Find("BombGlow").gameObject.SetActive(gerado == "bomb");
			}

			gameObject.GetComponent<tk2dSprite>().SetSprite(gerado);
            Shine.SetSprite(gerado + " - Copia");
			spriteId = gameObject.GetComponent<tk2dSprite>().spriteId;
		}

		public void MovePara(int coluna, int linha) {
			
			// Places the token at once, with no slide: the transform jumps to the tab's position.
			AnexadoEm = Board.board.Tabs[coluna, linha];
			Board.board.Tabs[coluna, linha].Token = this;
			transform.position = new Vector3(AnexadoEm.transform.position.x,AnexadoEm.transform.position.y,AnexadoEm.transform.position.z);
		}

		/// <summary>
		/// Links the token to a new tab but leaves the transform alone, so Update makes it fall
		/// there. Caindo marks a drop for the landing handling in Update.
		/// </summary>
		public void Derruba(int Col, int Row) {
			AnexadoEm = Board.board.Tabs[Col,Row];
			Board.board.Tabs[Col,Row].Token = this;
			Board.board.ParadoTickCount = 0f;
			NeedCheckPrecisaQuicar = 0;
			Caindo = true;
		}

		public void FazShuffleCom(Token token2)
		{
			
			Board.board.ParadoTickCount = 0f;
			// A non-null FazendoShuffleCom stops Update from sliding either token back toward its
			// tab while the one-second LeanTween moves them. TweenTickCount keeps both out of
			// PodeCair meanwhile.
			FazendoShuffleCom = token2;
			token2.FazendoShuffleCom = this;

			LeanTween.move (gameObject, token2.gameObject.transform.position, 1f).setOnComplete (EndShuffle);
			LeanTween.move (token2.gameObject,gameObject.transform.position, 1f);
			TweenTickCount = 1f;
			token2.TweenTickCount = 1f;
		}

		
		private void EndShuffle()
		{
			// Tab links are swapped only after the move ends, so each token's tab matches where it
			// now stands.
			TrocaPosicaoCom (FazendoShuffleCom);
			FazendoShuffleCom.FazendoShuffleCom = null;
			FazendoShuffleCom = null;
		}
		
		public void TrocaPosicaoCom(Token _token)
		{
			BoardTab a = AnexadoEm;
			BoardTab b = _token.AnexadoEm;
			
			Desanexa ();
			FazendoShuffleCom.Desanexa ();
			
			AnexadoEm = b;
			_token.AnexadoEm = a;
		}

		/// <summary>
		/// True when every given token shares this sprite, is a plain Token type and, in swap mode,
		/// is unlocked. An empty argument list returns true.
		/// </summary>
		public bool CombinaCom(params Token[] boardTokens)
		{

			foreach (var teste in boardTokens)
			{
				if(teste == null || teste.spriteId != spriteId || (teste.PresoPattern != string.Empty && Board.board.MatchMode == MatchMode.mmSwap) || teste.Info.TipoToken != TipoToken.Token)
					return false;
				
			}
			return true;
		}

		public void Treme(bool Pouco = false) {
			// A punch rotation of 15 degrees. The small shake runs 0.4 seconds with one repeat,
			// and the full one runs 1 second with three.
			LeanTween.rotate(gameObject, new Vector3(0, 0, 15f), Pouco ? 0.4f : 1f).setRepeat(Pouco ? 1 : 3).setLoopPingPong().setEase(LeanTweenType.punch);
		}

		public void FinishBombExplosion() {
			// The tab's own contents break first. Only when it had nothing to break does
			// CheckPreso run, which may use up a lock layer. The token dies only if neither
			// absorbed the hit.
			if (AnexadoEm && !AnexadoEm.QuebraSeTiverAlgo() && !CheckPreso()) {
				Mata();
			}
		}
    }
}
