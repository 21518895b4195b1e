/*
 * Tracks the forms it creates in one list. GetForm returns the newest registered form of a type or
 * creates one. CreateForm always calls InitializeForm and registers the new form, and DestroyForm
 * and FinalizeManager call FinalizeForm on forms as they drop them.
 */
using System;
using System.Collections.Generic;

namespace DraroVia.ELBEVELWindowsForm;

internal class CTESWindowsFormManager : CTESGenericSingleton<CTESWindowsFormManager>
{
    private List<CTESWindowsFormBase> _managedForms = new();

    public void InitializeManager()
    {
    }

    public void FinalizeManager()
    {
        // Forms are finalized in creation order, and the list is cleared only after all have run.
        foreach (var managedForm in _managedForms) managedForm.FinalizeForm();

        _managedForms.Clear();
    }

    public T GetForm<T>() where T : CTESWindowsFormBase, new()
    {
        var formBase = FindForm<T>();
        if (formBase == null) return CreateForm<T>();

        return formBase;
    }

    public T CreateForm<T>() where T : CTESWindowsFormBase, new()
    {
        var formBase = Activator.CreateInstance<T>();
        formBase.InitializeForm();
        _managedForms.Add(formBase);

        return formBase;
    }

    public void DestroyForm(CTESWindowsFormBase formBase)
    {
        if (formBase != null)
        {
            // A form not in the list is still finalized, since Remove then simply returns false.
            _managedForms.Remove(formBase);
            formBase.FinalizeForm();
        }
    }

    public T FindForm<T>() where T : class
    {
        // Searching from the end makes the most recently created match win; T only needs to be a
        // class, so a base class or interface matches any derived form.
        for (var index = _managedForms.Count - 1; index >= 0; --index)
            if (_managedForms[index] is T)
                return _managedForms[index] as T;

        return default;
    }
}
