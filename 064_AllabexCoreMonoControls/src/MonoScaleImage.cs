namespace Allabex.Core.MonoControls
{
    public enum MonoScaleImage : int
    {
       /// <summary>
       /// Never is 0, so images are not scaled unless set.
       /// </summary>
       Never          = 0
       ,Always        = 1
       ,OnlyWhenNeeded= 2,
       NoScale,
       /// <summary>
       /// Small images are enlarged to fit; large ones are never shrunk.
       /// </summary>
       UpOnly
    }
}
