  /// <summary>
  /// Binder that only checks access: Bind throws AccessDeniedException when the injected policy
  /// rejects a value taken from the request, and GetBinding always returns null.
  /// </summary>
  internal sealed class AccessGuard : IDataBinder
  {
    protected IAccessPolicy accessPolicy;

    public AccessGuard(IAccessPolicy policy)
    {
      this.accessPolicy = policy;
    }

    public void Bind(AccessRequest request)
    {
      if (!this.accessPolicy.imethod_0(request.method_1()))
        throw new AccessDeniedException(AccessError.AccessDenied);
    }

    public IIdentified GetBinding(SessionRequest request)
    {
      return null;
    }
  }
