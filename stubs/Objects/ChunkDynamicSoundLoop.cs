// Stands in for the game's ChunkDynamicSoundLoop (plain stand-in).
public partial class ChunkDynamicSoundLoop
{
    public BodyChunk chunk;
    public ChunkDynamicSoundLoop(BodyChunk chunk) { this.chunk = chunk; }
}
