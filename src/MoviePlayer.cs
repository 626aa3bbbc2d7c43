/*
 * Base for movie players: subclasses supply playback, completion and per-frame hooks, while the
 * base only keeps the material given at construction.
 */
using UnityEngine;

public abstract class MoviePlayer
{
     public abstract void Play();

     public abstract void Pause();

     public abstract bool IsDone();

     public abstract void Update();

     public abstract void OnPreRender();
 
     protected readonly Material Material;
 
     protected MoviePlayer(Material material)
     {
          Material = material;
     }
 
     public Material GetMaterial()
     {
          return Material;
     }
}
