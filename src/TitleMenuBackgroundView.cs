/*
 * A UIMenu subclass that adds no members of its own.
 */
using CustomUI;
using UnityEngine;
using UnityEngine.UI;

public class TitleMenuBackgroundView: UIMenu 
{	
}
