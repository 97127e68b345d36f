/*
 * Drives an oracle's movement and how it notices the player. Each Update advances the sighting
 * timer and calls Move, which picks a destination according to movementBehavior. Update then
 * places currentGetTo on a Bezier curve from lastPos to nextPos at pathProgression, and
 * OracleGetToPos hands that point, clamped inside the arm's corners, to the oracle.
 * SetNewDestination starts each new curve and resets progress to 0. The first time the player is
 * seen, the saved conversation count goes up by one and the state becomes Investigate.
 */
using MoreSlugcats;
using System;
using System.Linq;
using UnityEngine;
using static Desiccation.SaveData.DesiccationSaveData;

namespace Desiccation.TopmostDuststorms
{
    internal class DustOracleBehavior : OracleBehavior
    {
        /// <summary>
        /// This is the pearl the oracle studies while Idle. It is cleared when the pearl orbits the
        /// oracle or sits near (250,150).
        /// </summary>
        public PebblesPearl investigateMarble;
        /// <summary>
        /// currentGetTo is this frame's point on the curve, and lastPos and nextPos are the curve's
        /// two ends.
        /// </summary>
        private Vector2 currentGetTo;
        private Vector2 lastPos;
        private Vector2 nextPos;
        /// <summary>
        /// These are offsets from each end that set the curve's control points. Both are clamped
        /// into the room when used.
        /// </summary>
        public Vector2 nextPosHandle;
        public Vector2 lastPosHandle;
        public MovementBehavior movementBehavior;
        /// <summary>
        /// When true, OracleGetToPos aims straight at nextPos once the oracle is within 50 px of
        /// it, skipping the curve.
        /// </summary>
        public bool floatyMovement;
        private float investigateAngle;
        public int chats;
        /// <summary>
        /// This runs from 0 at lastPos to 1 at nextPos and is capped at 1 in Update.
        /// </summary>
        public float pathProgression;
        public int timeSinceSeenPlayer = -1;
        private void InitiateConversation()
        {
            if (dialogBox.messages != null)
                dialogBox.Interrupt("...", 0);
            // If a message list exists it is interrupted first. Then two lines are queued, each
            // with a 60 count.
            dialogBox.NewMessage(this.Translate("..."), 60);
            dialogBox.NewMessage(this.Translate("Test A Test B aaa eee ooo uuu iii Im an iterator"), 60);
        }
        /// <summary>
        /// Lower scores are better. While meditating, or with no player, the score is the distance
        /// to tile (24,5). Otherwise it favours spots 200 px from nextPos and adds a penalty that
        /// falls from 800 at 40 px from the player to 0 at 300 px, so at 170 px the penalty is 400.
        /// </summary>
        private float BasePosScore(Vector2 tryPos)
        {
            if (movementBehavior == MovementBehavior.Meditate || player == null)
                return Vector2.Distance(tryPos, this.oracle.room.MiddleOfTile(24, 5));
            return Mathf.Abs(Vector2.Distance(this.nextPos, tryPos) - 200f) + RWCustom.Custom.LerpMap(Vector2.Distance(this.player.DangerPos, tryPos), 40f, 300f, 800f, 0.0f);
        }
        /// <summary>
        /// Picks a destination for the current state. A state change made early can take effect in
        /// the same call.
        /// </summary>
        public void Move()
        {
            // Talk with no player falls back to Idle. The Idle branch is a separate if, so it runs
            // in this same call.
            if (this.movementBehavior == MovementBehavior.Talk)
            {
                if (this.player == null)
                    this.movementBehavior = MovementBehavior.Idle;
            }
            if (this.movementBehavior == MovementBehavior.Idle)
            {

                // A random pearl is chosen, then dropped if it already orbits the oracle or lies
                // within 100 px of (250,150). A dropped pick can be chosen again on the next
                // frame.
                if (investigateMarble == null && this.oracle.marbles.Count > 0)
                    this.investigateMarble = this.oracle.marbles[UnityEngine.Random.Range(0, this.oracle.marbles.Count)];
                if (this.investigateMarble != null && (this.investigateMarble.orbitObj == this.oracle || RWCustom.Custom.DistLess(new Vector2(250f, 150f), this.investigateMarble.firstChunk.pos, 100f)))
                    this.investigateMarble = null;
                if (this.investigateMarble != null)
                {
                    this.lookPoint = this.investigateMarble.firstChunk.pos;
                    // Near the pearl, nextPos is moved directly without a new curve. Farther away,
                    // a new curve is started. Either way the target is 50 px from the pearl in the
                    // direction investigateAngle points.
                    if (RWCustom.Custom.DistLess(this.nextPos, this.investigateMarble.firstChunk.pos, 100f))
                    {
                        this.floatyMovement = true;
                        this.nextPos = this.investigateMarble.firstChunk.pos - RWCustom.Custom.DegToVec(this.investigateAngle) * 50f;
                    }
                    else
                        this.SetNewDestination(this.investigateMarble.firstChunk.pos - RWCustom.Custom.DegToVec(this.investigateAngle) * 50f);
                    // After arriving, there is a 0.5% chance per frame of losing interest, which
                    // takes about 200 frames on average.
                    if (pathProgression == 1 && UnityEngine.Random.value < 0.005f)
                        investigateMarble = null;
                }
                // Only the DM oracle, with MSC active, can start meditating, at a 0.1% chance per
                // frame.
                if(ModManager.MSC && oracle.ID == MoreSlugcatsEnums.OracleID.DM && UnityEngine.Random.value < 0.001f)
                {
                    movementBehavior = MovementBehavior.Meditate;
                }
            }
            else if (this.movementBehavior == MovementBehavior.Meditate)
            {
                // The check stops a new curve, and a reset of pathProgression, from starting every
                // frame once the target is set.
                if (this.nextPos != this.oracle.room.MiddleOfTile(24, 17))
                    this.SetNewDestination(this.oracle.room.MiddleOfTile(24, 17));
                this.investigateAngle = 0.0f;
                this.lookPoint = this.oracle.firstChunk.pos + new Vector2(0.0f, -40f);
                // The oracle leaves meditation at a 0.1% chance per frame, and only when MMF is
                // active.
                if(ModManager.MMF && UnityEngine.Random.value < 0.001f)
                {
                    this.movementBehavior = MovementBehavior.Idle;
                }
                
            }
            else if (this.movementBehavior == MovementBehavior.KeepDistance)
            {
                if (this.player == null)
                    this.movementBehavior = MovementBehavior.Idle;
                else
                {
                    this.lookPoint = this.player.DangerPos;
                    // A random point in the room is accepted only if its tile is open, its terrain
                    // proximity is above 2, and it is at least 100 px farther from the player than
                    // the current target.
                    Vector2 tryPos = new Vector2(UnityEngine.Random.value * this.oracle.room.PixelWidth, UnityEngine.Random.value * this.oracle.room.PixelHeight);
                    if (!this.oracle.room.GetTile(tryPos).Solid && this.oracle.room.aimap.getAItile(tryPos).terrainProximity > 2 && (double)Vector2.Distance(tryPos, this.player.DangerPos) > (double)Vector2.Distance(this.nextPos, this.player.DangerPos) + 100.0)
                        this.SetNewDestination(tryPos);
                }
            }
            else if (this.player != null)
            {
                // Any other state follows the player while there is one. A random point replaces
                // the target only if it scores at least 40 better and lies 30 px or more away,
                // which stops flipping between near-equal spots.
                this.lookPoint = this.player.DangerPos;
                Vector2 tryPos = new Vector2(UnityEngine.Random.value * this.oracle.room.PixelWidth, UnityEngine.Random.value * this.oracle.room.PixelHeight);
                if ((double)this.CommunicatePosScore(tryPos) + 40.0 < (double)this.CommunicatePosScore(this.nextPos) && !RWCustom.Custom.DistLess(tryPos, this.nextPos, 30f))
                    this.SetNewDestination(tryPos);
            }

        }
        /// <summary>
        /// Lower scores are better. A solid tile, or no player, gives float.MaxValue. For example,
        /// a point 300 px from the player, not in Talk, with terrain proximity 5 scores |300 - 400|
        /// - 50 = 50. Proximity counts only up to 8.
        /// </summary>
        private float CommunicatePosScore(Vector2 tryPos)
        {
            if (this.oracle.room.GetTile(tryPos).Solid || this.player == null)
                return float.MaxValue;
            float distScore = Mathf.Abs(Vector2.Distance(tryPos, this.player.DangerPos) - (this.movementBehavior == MovementBehavior.Talk ? 250f : 400f));
            return distScore - RWCustom.Custom.IntClamp(this.oracle.room.aimap.getAItile(tryPos).terrainProximity, 0, 8) * 10f;
        }
        /// <summary>
        /// Keeps a point 10 px inside the arm's corners. Corner 0 gives the left x, corner 1 the
        /// right x and the top y, and corner 2 the bottom y.
        /// </summary>
        private Vector2 ClampVectorInRoom(Vector2 v)
        {
            Vector2 clamped = v;
            clamped.x = Mathf.Clamp(clamped.x, this.oracle.arm.cornerPositions[0].x + 10f, this.oracle.arm.cornerPositions[1].x - 10f);
            clamped.y = Mathf.Clamp(clamped.y, this.oracle.arm.cornerPositions[2].y + 10f, this.oracle.arm.cornerPositions[1].y - 10f);
            return clamped;
        }
        public override Vector2 OracleGetToPos
        {
            get
            {
                Vector2 target = this.currentGetTo;
                // With floatyMovement set, the target jumps to nextPos once the oracle is within
                // 50 px of it.
                if (this.floatyMovement && RWCustom.Custom.DistLess(this.oracle.firstChunk.pos, this.nextPos, 50f))
                    target = this.nextPos;
                return this.ClampVectorInRoom(target);
            }
        }
        /// <summary>
        /// The new curve starts from the current curve point, not from the old nextPos, so a change
        /// mid-path does not jump. Each handle has a length of 30–65% of the path length. The start
        /// handle points in a random direction, and the end handle points against GetToDir.
        /// </summary>
        private void SetNewDestination(Vector2 dst)
        {
            this.lastPos = this.currentGetTo;
            this.nextPos = dst;
            this.lastPosHandle = RWCustom.Custom.RNV() * Mathf.Lerp(0.3f, 0.65f, UnityEngine.Random.value) * Vector2.Distance(this.lastPos, this.nextPos);
            this.nextPosHandle = this.GetToDir * -1f * Mathf.Lerp(0.3f, 0.65f, UnityEngine.Random.value) * Vector2.Distance(this.lastPos, this.nextPos);
            this.pathProgression = 0.0f;
        }
        public void SeePlayer()
        {
            // -1 means never seen. The first sighting starts the count, which Update advances
            // from then on, and adds one to the saved conversation count.
            if(timeSinceSeenPlayer < 0)
            {
                timeSinceSeenPlayer = 0;
                oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().DustyConversationsHad = oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().DustyConversationsHad + 1;
            }
            // Every call switches to Investigate, even when the player was seen before.
            this.movementBehavior = MovementBehavior.Investigate;
        }
        /// <summary>
        /// Counts frames while the player shares the oracle's room. Past 220, being near the oracle
        /// no longer counts as a sighting.
        /// </summary>
        public int discoverCounter;
        public override void Update(bool eu)
        {
            // The timer runs only after the first sighting, since -1 means never seen.
            if(!(timeSinceSeenPlayer < 0))
            {
                timeSinceSeenPlayer++;
            }
            this.Move();
            // The player's position replaces any lookPoint that Move set this frame.
            if (player != null)
                this.lookPoint = player.firstChunk.pos;
            this.currentGetTo = RWCustom.Custom.Bezier(this.lastPos, this.ClampVectorInRoom(this.lastPos + this.lastPosHandle), this.nextPos, this.ClampVectorInRoom(this.nextPos + this.nextPosHandle), this.pathProgression);
            // At a 0.01% chance per frame, nextPos is nudged by a random unit vector and a log
            // line is written.
            if (UnityEngine.Random.value < 0.0001)
            {
                this.nextPos += RWCustom.Custom.RNV();
                Debug.Log("bye lmfao");
            }
            // The step is 1 over a blend of 40 + 80 × progress and distance / 5. For a 400 px path
            // this gives 1/60 at the start and 1/100 near the end, so the motion slows as it nears
            // nextPos.
            this.pathProgression = Mathf.Min(1f, this.pathProgression + 1f / Mathf.Lerp(40f + this.pathProgression * 80f, Vector2.Distance(this.lastPos, this.nextPos) / 5f, 0.5f));
            if (this.player != null && this.player.room == this.oracle.room)
            {
                discoverCounter++;
                // A sighting needs the player's tile y to be below 32 and one more condition.
                // Either the player is within 150 px of the oracle during the first 220 frames in
                // the room, or within 150 px of the start of the shortcut leading to node 1.
                if (this.oracle.room.GetTilePosition(this.player.mainBodyChunk.pos).y < 32 && (discoverCounter <= 220 && RWCustom.Custom.DistLess(this.player.mainBodyChunk.pos, this.oracle.firstChunk.pos, 150f) || RWCustom.Custom.DistLess(this.player.mainBodyChunk.pos, oracle.room.MiddleOfTile(this.oracle.room.ShortcutLeadingToNode(1).StartTile), 150f)))
                {
                    this.SeePlayer();
                }

            }
            // chats mirrors the saved conversation count every frame.
            this.chats = oracle.room.game.rainWorld.progression.currentSaveState.miscWorldSaveData.DSave().DustyConversationsHad;
        }

        public DustOracleBehavior(Oracle oracle) : base(oracle)
        {
            // All three positions start at the oracle, so the first curve has zero length until
            // SetNewDestination runs.
            this.currentGetTo = oracle.firstChunk.pos;
            this.lastPos = oracle.firstChunk.pos;
            this.nextPos = oracle.firstChunk.pos;

        }

        /// <summary>
        /// Each state is registered when the class loads, so the values can be compared by
        /// reference as Move does.
        /// </summary>
        public class MovementBehavior : ExtEnum<MovementBehavior>
        {
            public static readonly MovementBehavior Idle = new MovementBehavior("Idle", true);

            public static readonly MovementBehavior KeepDistance = new MovementBehavior("KeepDistance", true);
            public static readonly MovementBehavior Meditate = new MovementBehavior("Meditate", true);
            public static readonly MovementBehavior Talk = new MovementBehavior("Talk", true);
            public static readonly MovementBehavior Investigate = new MovementBehavior("Investigate", true);
            public MovementBehavior(string value, bool register = false) : base(value, register)
            {

            }
        }
    }


}
