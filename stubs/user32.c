/* Stand-in for user32.dll's GetFocus and GetParent (Windows-only), which the program calls for
 * Правка > Копировать and Выделить все. Mono has no user32: both are answered by Mono's own
 * windowing layer, System.Windows.Forms.XplatUI, called through the embedding API that the mono
 * executable exports. Built by the build with gcc and mapped in the program's .exe.config. */
typedef unsigned char mono_bool;
extern void *mono_image_loaded(const char *name);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

static void *xplatui_call(const char *name, int param_count, void **params)
{
	void *klass = mono_class_from_name(mono_image_loaded("System.Windows.Forms"), "System.Windows.Forms", "XplatUI");
	void *result = mono_runtime_invoke(mono_class_get_method_from_name(klass, name, param_count), 0, params, 0);
	return *(void **)mono_object_unbox(result);
}

void *GetFocus(void)
{
	return xplatui_call("GetFocus", 0, 0);
}

void *GetParent(void *hwnd)
{
	mono_bool with_owner = 0;
	void *params[2] = { &hwnd, &with_owner };
	return xplatui_call("GetParent", 2, params);
}
