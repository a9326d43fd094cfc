/*
 * Holds a board token's type, whether it can fall, and its sprite name; Configure sets the last
 * two from the type.
 */
using System;

namespace Match3Board
{
    [Serializable]
    public class TokenInfo
    {
        public TipoToken TipoToken;

        public bool PodeCair = true;
        public string TokenSprite;

        public void Configure(TipoToken _tipo)
        {
            TipoToken = _tipo;
            // Plain tokens and bombs fall, and boxes and rocks do not; a plain token gets an empty
            // sprite name.
            switch (_tipo)
            {
                case TipoToken.Token:
                    PodeCair = true;
                    TokenSprite = string.Empty;
                    break;
                case TipoToken.Bomb:
                    PodeCair = true;
                    TokenSprite = "bomb";
                    break;
                case TipoToken.Box:
                    PodeCair = false;
                    TokenSprite = "box1";
                    break;
                case TipoToken.Rock:
                    PodeCair = false;
                    TokenSprite = "rock1";
                    break;
                default:
                    // Any type not listed here is rejected.
                    throw new ArgumentOutOfRangeException("_tipo");
            }
        }
    }
}
