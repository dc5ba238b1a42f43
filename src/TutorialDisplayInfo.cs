/*
 * Plain data with defaults: a sentence, a character position, flip and visibility flags, and an
 * arrow placement defaulting to Left.
 */
using UnityEngine;

public class TutorialDisplayInfo {
    public string sentence = "alkhf;owihaofeihpqwohgphqwghqwjgoqwhogiheoiqwhfrowj";
    public Vector2 charPosition = new Vector2(1, 0);
    public bool flipped = true;
    public bool shouldShowChar = true;

    public enum ArrowPosition {
        None,
        Bottom, Top, Left, Right
    }

    public ArrowPosition arrowPos = ArrowPosition.Left;
}
