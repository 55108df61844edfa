/*
 * The tracks MusicManage plays sound on; MusicManage names each AudioSource after its track's
 * number, so the tracks are numbered.
 */
public enum MusicType
{
    Default = 0
}
