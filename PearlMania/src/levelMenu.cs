/*
 * Holds one level-menu entry's state in public fields: position, alpha, name, the score as a
 * number, text and width, an active flag, and target, source and offset values. It has no
 * behaviour, and the empty constructor leaves every field at its default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace PearlMania
{
    class levelMenu
    {
        public Vector2 position;
        public float alpha;
        public string Name;
        public string TextScore;
        public int Score;
        public int ScoreWidth;
        public bool active;

        public float targetPosition;
        public Vector2 sourcePosition;
        public float offsetPercentage;

        public levelMenu()
        {
        }
    }
    
}
