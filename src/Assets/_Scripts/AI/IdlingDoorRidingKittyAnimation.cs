/// <summary>
/// While the door is open this kitty loops "Hang From Screen" instead of idles. DoorClosing zeroes
/// timeToNextIdle so the base logic picks a new idle at once.
/// </summary>
public class IdlingDoorRidingKittyAnimation : IdlingKittyAnimation
{
    bool inHangState = false;
    
    protected override void UpdateMeshAnimations(float deltaTime, bool forceUpdate = false)
    {        
        if (inHangState)
        {
            if (!meshAnimComp.IsPlaying("Hang From Screen"))
            {
                meshAnimComp.CrossFade("Hang From Screen", 0.2f);
            }
            
            return;
        }
        
        base.UpdateMeshAnimations(deltaTime, forceUpdate);
    }
    
    public void DoorOpening()
    {
        inHangState = true;
    }
    
    public void DoorClosing()
    {
        inHangState = false;
        timeToNextIdle = 0;
    }
}
