// Stands in for the game's visual effect objects (CosmeticSprite, Explosion(+ExplosionLight), LightSource, ShockWave, ExplosionSpikes, WaterDrip, MouseSpark, Spark, Smoke(+Smolder), CreatureSpasmer): plain stand-ins that keep their arguments.
using UnityEngine;

public partial class CosmeticSprite : UpdatableAndDeletable
{
    public Vector2 pos, lastPos, vel;
}

public partial class LightSource : UpdatableAndDeletable
{
    public Vector2 pos;
    public float rad, alpha;
    public Color color;
    /// <summary>
    /// The environmentalLight and tiedToObject arguments are dropped in this stub, whereas the
    /// game's LightSource keeps them.
    /// </summary>
    public LightSource(Vector2 initPos, bool environmentalLight, Color color, UpdatableAndDeletable tiedToObject) { pos = initPos; this.color = color; }
}

public partial class Explosion : UpdatableAndDeletable
{
    public partial class ExplosionLight : LightSource
    {
        public int lifeTime;
        public ExplosionLight(Vector2 initPos, float rad, float alpha, int lifeTime, Color lightColor) : base(initPos, false, lightColor, null)
        {
            this.rad = rad; this.alpha = alpha; this.lifeTime = lifeTime;
        }
    }
}

public partial class ShockWave : UpdatableAndDeletable
{
    public Vector2 pos;
    public float size, intensity;
    public int lifeTime;
    public bool highLayer;
    public ShockWave(Vector2 pos, float size, float intensity, int lifeTime, bool highLayer = false)
    {
        this.pos = pos; this.size = size; this.intensity = intensity; this.lifeTime = lifeTime; this.highLayer = highLayer;
    }
}

public partial class ExplosionSpikes : CosmeticSprite
{
    public int spikes;
    public float innerRad, lifeTime, width, length;
    public Color color;
    public ExplosionSpikes(Room room, Vector2 pos, int _spikes, float innerRad, float lifeTime, float width, float length, Color color)
    {
        this.room = room; this.pos = lastPos = pos; spikes = _spikes; this.innerRad = innerRad; this.lifeTime = lifeTime; this.width = width; this.length = length; this.color = color;
    }
}

public partial class WaterDrip : CosmeticSprite
{
    public bool waterColor;
    public WaterDrip(Vector2 pos, Vector2 vel, bool waterColor) { this.pos = lastPos = pos; this.vel = vel; this.waterColor = waterColor; }
}

public partial class MouseSpark : CosmeticSprite
{
    public float life;
    public Color color;
    public MouseSpark(Vector2 pos, Vector2 vel, float life, Color color) { this.pos = lastPos = pos; this.vel = vel; this.life = life; this.color = color; }
}

public partial class Spark : CosmeticSprite
{
    public Color color;
    public LizardGraphics lizard;
    public int standardLifeTime, exceptionLifeTime;
    public Spark(Vector2 pos, Vector2 vel, Color color, LizardGraphics lizard, int standardLifeTime, int exceptionLifeTime)
    {
        this.pos = lastPos = pos; this.vel = vel; this.color = color; this.lizard = lizard; this.standardLifeTime = standardLifeTime; this.exceptionLifeTime = exceptionLifeTime;
    }
}

public partial class Smoke
{
    public partial class Smolder : CosmeticSprite
    {
        public BodyChunk chunk;
        public Smolder(Room room, Vector2 pos, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos) { this.room = room; this.pos = lastPos = pos; this.chunk = chunk; }
    }
}

public partial class CreatureSpasmer : UpdatableAndDeletable
{
    public Creature crit;
    public bool allowDead;
    public int spasmTime;
    public CreatureSpasmer(Creature crit, bool allowDead, int spasmTime) { this.crit = crit; this.allowDead = allowDead; this.spasmTime = spasmTime; }
}

public partial class Noise
{
    public partial struct InGameNoise
    {
        public Vector2 pos;
        public float strength, interesting;
        public PhysicalObject sourceObject;
        public InGameNoise(Vector2 pos, float strength, PhysicalObject sourceObject, float interesting)
        {
            this.pos = pos; this.strength = strength; this.sourceObject = sourceObject; this.interesting = interesting;
        }
    }
}
