/*
 * Empty SaveableClass subtype with no fields of its own.
 */
using CreepSystem.Models;

namespace DradaNo.Cristmas.Models
{
    public class UserBRITERENData : SaveableClass
    {
    }
}
