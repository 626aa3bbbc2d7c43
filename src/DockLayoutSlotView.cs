/*
 * Dock slot view that, each frame, either follows a held card's x and y or eases toward
 * targetLocalPosition. While a card is slotted it turns its collision proxy off, and it turns the
 * proxy back on when the slot empties.
 */
using CardGame;

public class DockLayoutSlotView : CardGameLayoutSlotView<DockLayoutSlotModel>
{

	public bool HoldingCard { get; set; }
	public UnityEngine.Vector3 targetLocalPosition;
	public RBCardView savedCardView;
    public float damping = 14;

    public RBCardView SlottedCardView
    {
    	get
    	{
			if (this.SlottedObject == null)
			{
				return null;
			}
    		return (RBCardView)this.SlottedObject;
    	}
    }

    protected override void Update()
    {
    	if (this.HoldingCard)
    	{
    		// Keeps its own z so only the planar position follows the card; savedCardView must
    		// already be set, which FillSlot does for RBCardView objects.
    		base.transform.position = new UnityEngine.Vector3(this.savedCardView.transform.position.x, this.savedCardView.transform.position.y, base.transform.position.z);
    	}
    	else
    	{
	        // Frame-rate scaled lerp: with damping 14 at 60 fps, each frame covers about 14/60, or
	        // roughly 23%, of the remaining distance.
	        base.transform.localPosition = UnityEngine.Vector3.Lerp(base.transform.localPosition, this.targetLocalPosition, UnityEngine.Time.deltaTime * this.damping);
    	}
        base.Update();
    }

    public override void FillSlot(ISlottableView _slottableObject)
    {
    	CollisionProxy.collider.enabled = false;
    	if (TypeX.IsTypeOf<RBCardView>(_slottableObject))
    	{
			// EmptySlot does not clear savedCardView, so it still refers to the last RBCardView
			// slotted here.
			savedCardView = (RBCardView)_slottableObject;
    	}
        base.FillSlot(_slottableObject);
	}

    public override ISlottableView EmptySlot()
    {
    	CollisionProxy.collider.enabled = true;
    	return base.EmptySlot();
    }
}
