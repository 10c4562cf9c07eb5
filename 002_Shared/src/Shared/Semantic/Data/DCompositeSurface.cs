using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// A <see cref="ICompositeSurface">composite surface</see>.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Architectural flaws."), Serializable()]
    public class DCompositeSurface : DSurface, ICompositeSurface
    {
        private ISurface[] baseSurfaces;
        private bool partTypeSet;
        private PartType partType;
        private bool orientationSet;
        private OrientionType orientation;

        /// <summary>
        /// Gets or sets the <see cref="LodType">level of detail</see> of the surface.
        /// </summary>
        /// <value>the <see cref="LodType">level of detail</see> of the surface.</value>
        /// <remarks>
        /// <para>Setting the level of detail also sets it on every inner surface.</para>
        /// </remarks>
        public override LodType LodType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return base.LodType;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.lodType = value;

                // Assumes baseSurfaces is never null and that every inner surface is a DSurface; a
                // null array or another ISurface type throws here.
                foreach (ISurface surface in this.baseSurfaces)
                {
                    ((DSurface)surface).LodType = value;
                }
            }
        }

        /// <summary>
        /// Creates a new <see cref="DCompositeSurface"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DCompositeSurface(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Only the inner surfaces are restored, so after loading the part type and orientation
            // flags keep their default false and are computed again on first read.
            this.baseSurfaces = (ISurface[])info.GetValue("baseSurfaces", typeof(ISurface[]));
        }

        /// <summary>
        /// Creates a new <see cref="DCompositeSurface"/>.
        /// </summary>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Architectural flaws."), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DCompositeSurface()
            : base()
        {
            // Starts with an empty array so the loops in LodType, BuildingPartType and Orientation
            // run zero times instead of failing on null.
            this.baseSurfaces = new ISurface[0];

            this.partTypeSet = false;
            this.orientationSet = false;

            this.partType = PartType.Unknown;
            this.orientation = OrientionType.UNKNOWN;
        }

        /// <summary>
        /// When overridden in a derived class, populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
        /// <remarks>
        /// <para>This method is necessary, as the serialization system can not correctly serialize an object with <see langword="private"/> members from a base class.</para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("baseSurfaces", this.baseSurfaces);
        }

        /// <summary>
        /// Gets the <see cref="PartType">type</see> of the surface.
        /// </summary>
        /// <value>the <see cref="PartType">type</see> of the surface.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public override PartType BuildingPartType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Computed once and cached; replacing InnerSurfaces afterwards does not reset the
                // cache, so the old result is still returned.
                if (!this.partTypeSet)
                {
                    // With no inner surfaces the flag stays false, so Unknown is returned and the
                    // loop runs again on every read.
                    foreach (ISurface surface in this.baseSurfaces)
                    {
                        if (!this.partTypeSet)
                        {
                            this.partTypeSet = true;
                            this.partType = surface.BuildingPartType;
                        }
                        else if (this.partType != surface.BuildingPartType)
                        {
                            // Any disagreement ends the scan. For example, a wall followed by a
                            // roof gives MULTIPLE, regardless of any later surfaces.
                            this.partType = PartType.MULTIPLE;
                            break;
                        }
                    }
                }
                return this.partType;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Gets the <see cref="OrientionType">orientation</see> of the surface.
        /// </summary>
        /// <value>the <see cref="OrientionType">orientation</see> of the surface.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public override OrientionType Orientation
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                if (!this.orientationSet)
                {
                    foreach (ISurface surface in this.baseSurfaces)
                    {
                        if (!this.orientationSet)
                        {
                            this.orientationSet = true;
                            this.orientation = surface.Orientation;

                        }
                        else if (this.orientation != surface.Orientation)
                        {
                            // Mixed orientations collapse to UNKNOWN, which is also the default
                            // value, so "mixed" and "no surfaces" cannot be told apart.
                            this.orientation = OrientionType.UNKNOWN;
                            break;
                        }
                    }
                }
                return this.orientation;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Gets wether the drived class is a <see cref="ICompositeSurface">composite surface</see> or not.
        /// </summary>
        /// <value><see langword="true"/> if the instance is a composite surface; <see langword="false"/>, otherwise.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public override bool isComposite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the inner <see cref="DSurface"/>s.
        /// </summary>
        /// <value>The surfaces</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Single", Justification = "Architectural flaws.")]
        public ISurface[] InnerSurfaces
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.baseSurfaces;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.baseSurfaces = value;
            }
        }

    }
}
