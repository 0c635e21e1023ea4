/*
 * Wraps a PhysicMode value and treats it as bit flags, exposing gravity, geometry, rvo and collide
 * switches as bool properties. Implicit conversions let it pass to and from PhysicMode, int and
 * short without casts.
 */
using UnityEngine;

namespace pure.physic
{
public struct PhysicStatus
{
    static public implicit operator PhysicMode (PhysicStatus v)
    {
        return v._mode;
    }
    static public implicit operator PhysicStatus (PhysicMode v)
    {
        return new PhysicStatus(v);
    }
    
    /// <summary>
    /// Narrows the mode to 16 bits, so any bits above that range are lost.
    /// </summary>
    static public implicit operator short (PhysicStatus v)
    {
        return (short)v._mode;
    }
    static public implicit operator int (PhysicStatus v)
    {
        return (int)v._mode;
    }
    /// <summary>
    /// No range check is made: any int, including one with unnamed bits set, becomes a status.
    /// </summary>
    static public implicit operator PhysicStatus(int v)
    {
        return new PhysicStatus((PhysicMode)v);
    }

    PhysicMode _mode;
    /// <summary>
    /// The default of 0 leaves every flag cleared.
    /// </summary>
    public  PhysicStatus(PhysicMode mode= 0)
    {
        _mode = mode;
    }
    public PhysicStatus(PhysicStatus v )
    {
        _mode = v._mode;
    }

    public bool useGravity
    {
        get { return (_mode & PhysicMode.UseGravity) != 0; }
        set
        {
            // Each setter sets or clears only its own bit. Because this is a struct, setting a
            // flag on a copy returned by a property or method leaves the original unchanged.
            if (value)
                _mode |= PhysicMode.UseGravity;
            else
                _mode &= ~PhysicMode.UseGravity;
        }
    }
    public bool useGeometry
    {
        get { return (_mode & PhysicMode.UseGeometry) != 0; }
        set
        {
            if (value)
                _mode |= PhysicMode.UseGeometry;
            else
                _mode &= ~PhysicMode.UseGeometry;
        }
    }
    public bool useRvo
{
        get { return (_mode & PhysicMode.UseRvo) != 0; }
        set
        {
            if (value)
                _mode |= PhysicMode.UseRvo;
            else
                _mode &= ~PhysicMode.UseRvo;
        }
    }
    public bool useCollide
    {
        get { return (_mode & PhysicMode.UseCollide) != 0; }
        set
        {
            if (value)
                _mode |= PhysicMode.UseCollide;
            else
                _mode &= ~PhysicMode.UseCollide;
        }
    }

    public override string ToString()
    {
        return string.Format("physic: {0}",_mode);
    }
}
}
