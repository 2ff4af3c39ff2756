// Stand-in for the Spine 3.x runtime (spine-csharp) skeleton: skeleton data is art, so every named bone, slot, skin, attachment and animation exists blank.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public string name = "";
        public readonly List<BoneData> bones = new List<BoneData>();
        public readonly List<SlotData> slots = new List<SlotData>();
        public readonly List<Skin> skins = new List<Skin>();
        public readonly List<Animation> animations = new List<Animation>();
        public Skin defaultSkin;
        public Skin DefaultSkin { get { return defaultSkin ?? (defaultSkin = FindSkin("default")); } }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new System.ArgumentNullException("animationName");
            // An unknown name adds a blank animation instead of giving null as spine-csharp does;
            // FindSkin, FindBone and FindSlot below do the same, and the last two also accept a
            // null name, which the runtime rejects.
            Animation a = animations.Find(x => x.name == animationName);
            if (a == null) animations.Add(a = new Animation(animationName, Animation.BlankDuration));
            return a;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new System.ArgumentNullException("skinName");
            Skin s = skins.Find(x => x.name == skinName);
            if (s == null) skins.Add(s = new Skin(skinName));
            return s;
        }

        public BoneData FindBone(string boneName)
        {
            BoneData b = bones.Find(x => x.name == boneName);
            if (b == null) bones.Add(b = new BoneData(bones.Count, boneName));
            return b;
        }

        public SlotData FindSlot(string slotName)
        {
            SlotData s = slots.Find(x => x.name == slotName);
            if (s == null) slots.Add(s = new SlotData(slots.Count, slotName));
            return s;
        }
    }

    public class BoneData
    {
        public readonly int index;
        public readonly string name;
        public BoneData(int index, string name) { this.index = index; this.name = name; }
    }

    public class SlotData
    {
        public readonly int index;
        public readonly string name;
        public string attachmentName;
        public SlotData(int index, string name) { this.index = index; this.name = name; }
    }

    public abstract class Attachment
    {
        public string Name { get; private set; }
        protected Attachment(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class RegionAttachment : Attachment
    {
        public string Path;
        public RegionAttachment(string name) : base(name) { Path = name; }
    }

    public class Skin
    {
        public readonly string name;
        readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();
        public Skin(string name) { this.name = name; }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment a;
            return attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out a) ? a : null;
        }
    }

    public class Bone
    {
        public readonly BoneData data;
        public readonly Skeleton skeleton;
        public Bone parent;
        public Bone(BoneData data, Skeleton skeleton, Bone parent) { this.data = data; this.skeleton = skeleton; this.parent = parent; }
        public override string ToString() { return data.name; }
    }

    public class Slot
    {
        public readonly SlotData data;
        public readonly Bone bone;
        public float r = 1, g = 1, b = 1, a = 1;
        public Attachment attachment;
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
        public Attachment Attachment { get { return attachment; } set { attachment = value; } }
        public Slot(SlotData data, Bone bone) { this.data = data; this.bone = bone; }

        public void SetToSetupPose()
        {
            r = g = b = a = 1;
            attachment = data.attachmentName == null ? null : bone.skeleton.GetAttachment(data.index, data.attachmentName);
        }

        public override string ToString() { return data.name; }
    }

    public class Skeleton
    {
        public readonly SkeletonData data;
        public readonly List<Bone> bones = new List<Bone>();
        public readonly List<Slot> slots = new List<Slot>();
        public readonly List<Slot> drawOrder = new List<Slot>();
        public Skin skin;
        public float time;

        public Skeleton(SkeletonData data)
        {
            // A null data gives an empty SkeletonData, where spine-csharp throws
            // ArgumentNullException; every bone is also built with no parent and every slot is
            // hung on the "root" bone, made if absent, unlike the runtime, which follows the bone
            // and slot setup in the data.
            this.data = data ?? new SkeletonData();
            foreach (BoneData bd in this.data.bones) bones.Add(new Bone(bd, this, null));
            foreach (SlotData sd in this.data.slots) AddSlot(sd);
        }

        Slot AddSlot(SlotData sd)
        {
            Slot s = new Slot(sd, FindBone("root"));
            slots.Add(s);
            drawOrder.Add(s);
            return s;
        }

        public Bone FindBone(string boneName)
        {
            Bone bone = bones.Find(x => x.data.name == boneName);
            // A missing bone is created under root instead of giving null, and FindSlot likewise
            // adds a slot, so FindSlotIndex never returns the -1 the runtime gives for an unknown
            // name.
            if (bone == null) bones.Add(bone = new Bone(data.FindBone(boneName), this, boneName == "root" ? null : FindBone("root")));
            return bone;
        }

        public Slot FindSlot(string slotName)
        {
            Slot slot = slots.Find(x => x.data.name == slotName);
            return slot ?? AddSlot(data.FindSlot(slotName));
        }

        public int FindSlotIndex(string slotName)
        {
            return FindSlot(slotName).data.index;
        }

        public void SetSkin(string skinName)
        {
            // An unknown skin name makes a blank skin, where the runtime throws ArgumentException;
            // SetSkin(Skin) only stores the skin and attaches nothing to the slots.
            SetSkin(data.FindSkin(skinName));
        }

        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            return GetAttachment(FindSlotIndex(slotName), attachmentName);
        }

        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null) return null;
            Attachment a = skin == null ? null : skin.GetAttachment(slotIndex, attachmentName);
            if (a == null) a = data.DefaultSkin.GetAttachment(slotIndex, attachmentName);
            // A missing attachment is added to the default skin as a RegionAttachment, so only a
            // null name gives null; the runtime returns null for any name it lacks.
            if (a == null) data.DefaultSkin.AddAttachment(slotIndex, attachmentName, a = new RegionAttachment(attachmentName));
            return a;
        }

        public void SetSlotsToSetupPose()
        {
            drawOrder.Clear();
            drawOrder.AddRange(slots);
            foreach (Slot slot in slots) slot.SetToSetupPose();
        }

        public void Update(float delta)
        {
            time += delta;
        }
    }
}
