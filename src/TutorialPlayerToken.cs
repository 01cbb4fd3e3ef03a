/*
 * The token that a card leaves on a TutorialCell in the tutorial's 3D board.
 */
public class TutorialPlayerToken : PlayerToken
{
}
