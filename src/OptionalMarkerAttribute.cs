/*
 * Abstract attribute base under DescriptorAttribute with only a protected constructor.
 */
#pragma warning disable IDE0130

public abstract class OptionalMarkerAttribute : DescriptorAttribute
{
    protected OptionalMarkerAttribute()
    {
    }
}
