// Stands in for the game's UpdatableAndDeletable (plain stand-in: fields and least-behaviour methods).
public partial class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletetion;
    public UpdatableAndDeletable() { }
    public virtual void Update(bool eu) { }
    public virtual void Destroy() { slatedForDeletetion = true; }
}
