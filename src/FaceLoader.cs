/*
 * Kept across scenes: the players' face pictures, loaded once by card id from Resources
 * ("Faces/<id>") and cached. AddFacePlayer loads a face ahead of its first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaceLoader : MonoBehaviour
{
    public static FaceLoader instance;

    private Dictionary<int, Texture2D> faces = new Dictionary<int, Texture2D>();
    private Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite>();

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void AddFacePlayer(int id)
    {
        GetPlayerfaceTexture(id);
    }

    public Texture2D GetPlayerfaceTexture(int id)
    {
        Texture2D face;
        if (!faces.TryGetValue(id, out face))
        {
            face = Resources.Load<Texture2D>("Faces/" + id);
            faces[id] = face;
        }
        return face;
    }

    public Sprite GetPlayerface(int id)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(id, out sprite))
        {
            Texture2D face = GetPlayerfaceTexture(id);
            sprite = Sprite.Create(face, new Rect(0, 0, face.width, face.height), new Vector2(0.5f, 0.5f));
            sprites[id] = sprite;
        }
        return sprite;
    }
}
