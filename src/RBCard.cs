/*
 * Root of this game's cards, built on the CardGame card type. It tracks whether the card back is
 * shown and keeps a view transform. It passes visibility and sprite sort-layer changes on to
 * listeners as events.
 */
using System;
using CardGame;
using UnityEngine;

public abstract class RBCard : Card
{
    public RBCard()
    {
        Name = "Unnamed RBCard";
        
        isCardBackVisible = false;
    }

    public bool isCardBackVisible { get; private set; }
    public Transform viewTransform;
    
    public abstract RBCardType cardType { get; }

    public event Action<bool> OnCardVisibleChange;
    public event Action<string> OnSetSpriteSortLayer;

    /// <summary>
    /// The flag is set before listeners run, so a handler reading isCardBackVisible gets the new
    /// state.
    /// </summary>
    public void SetCardBackVisible(bool isVisible) {
        isCardBackVisible = isVisible;
        if(OnCardVisibleChange != null) {
            OnCardVisibleChange(isVisible);
        }
    }
    
    public void DispatchSetSpriteSortLayer(string layerName)
    {
        if (OnSetSpriteSortLayer != null)
        {
            OnSetSpriteSortLayer(layerName);
        }
    }

    public override string ToString()
    {
        return Name;
    }
}
