/*
 * Declares two empty classes, Stalker and StalkerCritob, with no members.
 */
using UnityEngine;

namespace Desiccation.Game.Creatures.Critobs.Stalker;

class Stalker
{

}
class StalkerCritob
{

}
