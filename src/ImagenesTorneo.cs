/*
 * Holds sprites assigned in the Inspector for the tournament screens: medal rings, match and path
 * states, rewards and pack colours. Other code reads these by index; for example, the final
 * overlay reads anillos[0] to anillos[2].
 */
using UnityEngine;

public class ImagenesTorneo : MonoBehaviour {

   public Sprite[] anillos;

   public Sprite[] match;
   public Sprite[] matchPath;

   public Sprite[] Reward;
   public Sprite[] path;
   public Sprite path_current;
   public Sprite path_next;
   public Sprite path_won;

   public Sprite match_current;
   public Sprite match_next;
   public Sprite match_lost;
   public Sprite match_won;
   public Sprite packs_gris;
   public Sprite packs_green;

   public Sprite dot_path_current;
   public Sprite dot_path_won;
   public Sprite dot_path_next;

}
