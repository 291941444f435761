/*
 * Managed wrapper for a Java view class that forwards construction and the Opacity property across
 * JNI. The Java class reference and each method ID are looked up once and cached in static fields.
 * Every constructor does nothing when a handle already exists. For a managed subclass it builds a
 * Java instance of the runtime type; otherwise it calls the matching Java constructor directly.
 * For this exact type the property calls Java virtually, and for subclasses it calls the Java
 * class's method directly; the static handlers let Java calls reach managed overrides.
 */
using System;
using Android.Runtime;

namespace Com.Pelvelia.Holocolorpicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']"
	[global::Android.Runtime.Register ("com/pelvelia/holocolorpicker/OpacityBar", DoNotGenerateAcw=true)]
	public class OpacityBar : global::Android.Views.View {
		/// <summary>
		/// Cached JNI class reference, filled on the first lookup through class_ref.
		/// </summary>
		internal new static IntPtr java_class_handle;
		/// <summary>
		/// Hides the base class's lookup so this wrapper resolves its own Java class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/pelvelia/holocolorpicker/OpacityBar", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base binding which Java class and managed type
		/// this wrapper stands for; the property accessors compare the runtime type against them.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (OpacityBar); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, without creating a new
		/// one.
		/// </summary>
		protected OpacityBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the one-argument Java constructor, looked up on first use and reused
		/// afterwards.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']/constructor[@name='OpacityBar' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public OpacityBar (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle set before this runs, e.g. when the runtime is wrapping a Java-created
			// instance, means no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;


			// A managed subclass needs a Java instance of its own registered type, so creation
			// goes by the runtime type and signature rather than the cached ID.
			if (GetType () != typeof (OpacityBar)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			// The ID is resolved lazily and kept for later instances.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Creation happens in two steps: the object is allocated and its local reference
			// handed to this wrapper, then the Java constructor runs on it.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

		/// <summary>
		/// Method ID of the constructor that also takes an attribute set.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']/constructor[@name='OpacityBar' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public OpacityBar (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			// Subclass path, as in the one-argument constructor, with the attribute set passed as
			// a second value.
			if (GetType () != typeof (OpacityBar)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// Resolved on the first plain construction with an attribute set.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Method ID of the constructor that also takes an int style argument.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']/constructor[@name='OpacityBar' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public OpacityBar (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			// Subclass path again, now passing context, attribute set and int.
			if (GetType () != typeof (OpacityBar)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", new JValue (p0), new JValue (p1), new JValue (p2)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", new JValue (p0), new JValue (p1), new JValue (p2));
				return;
			}

			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// Cached delegate that carries Java calls to getOpacity into managed code, created on
		/// first request.
		/// </summary>
		static Delegate cb_getOpacity;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the getter's Register attribute, so the runtime asks for it
		/// when wiring Java calls to managed code.
		/// </summary>
		static Delegate GetGetOpacityHandler ()
		{
			if (cb_getOpacity == null)
				cb_getOpacity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetOpacity);
			return cb_getOpacity;
		}

		/// <summary>
		/// Finds the managed peer of the Java object and returns its Opacity, so a managed override
		/// of the getter is the code that runs.
		/// </summary>
		static int n_GetOpacity (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pelvelia.Holocolorpicker.OpacityBar __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.OpacityBar> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Opacity;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to setOpacity, created on first request.
		/// </summary>
		static Delegate cb_setOpacity_I;
#pragma warning disable 0169
		static Delegate GetSetOpacity_IHandler ()
		{
			if (cb_setOpacity_I == null)
				cb_setOpacity_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetOpacity_I);
			return cb_setOpacity_I;
		}

		/// <summary>
		/// Finds the managed peer and assigns through its property, so a managed override of the
		/// setter runs.
		/// </summary>
		static void n_SetOpacity_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.OpacityBar __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.OpacityBar> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Opacity = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the exact-type path, cached after first use.
		/// </summary>
		static IntPtr id_getOpacity;
		static IntPtr id_setOpacity_I;
		public virtual int Opacity {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']/method[@name='getOpacity' and count(parameter)=0]"
			[Register ("getOpacity", "()I", "GetGetOpacityHandler")]
			get {
				if (id_getOpacity == IntPtr.Zero)
					id_getOpacity = JNIEnv.GetMethodID (class_ref, "getOpacity", "()I");
				// For this exact type a virtual call is enough; for a subclass the call goes to
				// the Java class's method directly, so a managed override calling base does not
				// loop back into itself.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getOpacity);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOpacity", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='OpacityBar']/method[@name='setOpacity' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setOpacity", "(I)V", "GetSetOpacity_IHandler")]
			set {
				// The setter follows the same exact-type versus subclass split as the getter.
				if (id_setOpacity_I == IntPtr.Zero)
					id_setOpacity_I = JNIEnv.GetMethodID (class_ref, "setOpacity", "(I)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOpacity_I, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOpacity", "(I)V"), new JValue (value));
			}
		}
	}
}
