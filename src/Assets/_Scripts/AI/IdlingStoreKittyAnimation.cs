/// <summary>
/// Overrides UpdateMeshAnimations only to call the base version, adding nothing.
/// </summary>
public class IdlingStoreKittyAnimation : IdlingKittyAnimation
{
    protected override void UpdateMeshAnimations(float deltaTime, bool forceUpdate = false)
    {        
        base.UpdateMeshAnimations(deltaTime, forceUpdate);
    }
}
