/*
 * Declares an empty class, OracleBuilder, with no members.
 */
using UnityEngine;

namespace Desiccation.Game.Creatures.OverseersOracles;

class OracleBuilder
{
}
