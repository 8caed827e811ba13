/*
 * Provides an abstract observable model that adds per-property validation errors, undo/redo
 * history, buffered edit sessions, snapshots and System.Text.Json callbacks on top of the base
 * class's change pipeline. The overridden ValidateChange and ShouldRaiseChanged hooks feed error
 * storage, history recording and pending-value buffering, all of which resolve property names
 * through one PropertyValueMap cached per runtime type. A set of StateFlags in _state gates
 * behaviour: Deserializing, ApplyingValues and Suspended defer queued actions until the last of
 * them clears, while Restoring and Updating stop history recording. Storage for errors, history
 * and pending values is virtual and null by default, so derived types opt in by overriding both
 * accessors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Xml.Serialization;

/// <summary>
/// Base model with data error notification, change history, pending edits and json serialization hooks.
/// </summary>
public abstract partial class DataEntity : ObservableModel2, IEditable, IUndoable, IJsonTypedObject, IJsonOnDeserialized, IJsonOnDeserializing, IJsonOnSerializing, IJsonOnSerialized, INotifyDataErrorInfo, IAddressable, ICloneable
{
    /// <summary>
    /// Keyed by runtime type and shared by all instances; in this class entries are only added, and
    /// the first map built for a type is kept for its lifetime.
    /// </summary>
    private static readonly Dictionary<Type , PropertyValueMap> _propertyMaps = new Dictionary<Type , PropertyValueMap>( );

    private StateFlags _state;
    /// <summary>
    /// Backing value for DeferredActions, the queue drained by FlushDeferredActions.
    /// </summary>
    private NotSupportedStub<Action> _deferredActions;
    /// <summary>
    /// Lazily filled by TypeInfo and reused afterwards.
    /// </summary>
    private JsonTypeInfo _typeInfo;

    #region Constructor
    protected DataEntity( )
    {
        // Builds the type's map with value capture on, so when the map is first created here it
        // records this instance's values as the cached defaults. Because Capabilities is virtual
        // and called from the base constructor, a derived override runs before the derived
        // constructor body, after derived field initializers, and must not rely on state set in
        // that body.
        if ( UsesPropertyCache )
            GetOrCreatePropertyMap( true );
    }
    #endregion

    #region State
    protected StateFlags State
    {
        get
        {
            return _state;
        }
        private set
        {
            // Entering or leaving deferral is detected by comparing the three deferring flags
            // before and after. Example: Suspended|Deserializing to Suspended does not flush;
            // Suspended to none does. CreateRefForEnum writes _state by reference and bypasses
            // this setter, which is why callers that use it flush explicitly.
            bool wasDeferred = ( _state & ( StateFlags.Deserializing | StateFlags.ApplyingValues | StateFlags.Suspended ) ) != 0;
            _state = value;
            if ( wasDeferred && ( value & ( StateFlags.Deserializing | StateFlags.ApplyingValues | StateFlags.Suspended ) ) == 0 )
                FlushDeferredActions( );
        }
    }

    /// <summary>
    /// Only error notifications by default; ChangeTracking and PropertyCache must be enabled by an
    /// override.
    /// </summary>
    protected virtual CapabilityFlags Capabilities
    {
        get
        {
            return CapabilityFlags.ErrorNotifications;
        }
    }
    #endregion

    #region Set Backing Fields
    /// <summary>
    /// Returns true to let the base store the value and false when the value is invalid or has been
    /// buffered into PendingValues instead.
    /// </summary>
    protected override bool ValidateChange<T>( T newValue , T oldValue , ValidateFunc<T , string> validator = null , ChangeFlags flags = default , string propertyName = null )
    {
        Result2<string> result = ( flags & ChangeFlags.SkipValidation ) == 0 && validator != null
            ? validator.Invoke( newValue )
            : Result2<string>.OkResult;
        // IgnoreInvalid turns a failed validation into success, so the value is accepted and the
        // stored error for the property is replaced by the success result's text.
        if ( !Result2<string>.IsOkValue( result ) && ( flags & ChangeFlags.IgnoreInvalid ) != 0 )
            result = Result2<string>.OkResult;
        // Stored with force false, so RaiseErrorsChanged stays silent while HasWriters is true; a
        // null message removes the property's entry.
        if ( ( flags & ChangeFlags.SkipErrors ) == 0 && RaisesErrorsChanged )
            SetError( result.ErrorText , propertyName , false );
        // Buffering applies only to valid, tracked, non-immediate changes while an edit session is
        // open and EndEdit is not replaying. Example: after BeginEdit, setting Name from "a" to
        // "b" stores PendingValues[Name] = "b" and returns false, leaving the field at "a" until
        // EndEdit.
        if ( Result2<string>.IsOkValue( result ) && ( flags & ChangeFlags.Untracked ) == 0 && ( flags & ChangeFlags.Immediate ) == 0 &&
            HasPendingValues && ( _state & StateFlags.ApplyingValues ) == 0 )
        {
            // History is recorded when the value is buffered, not when it is applied;
            // CompareEquality supplies the default comparer so an unchanged value adds no entry
            // after the baseline.
            if ( ( flags & ChangeFlags.SkipHistory ) == 0 && TracksChanges )
                RecordChange(
                    propertyName ,
                    oldValue ,
                    newValue ,
                    ( flags & ChangeFlags.CompareEquality ) != 0 ? EqualityComparer<T>.Default : null );
            // A name missing from the map falls through and returns true, so that value is written
            // directly even during an edit session.
            if ( TryGetProperty( propertyName , out var property , false ) )
            {
                PendingValues[ property ] = newValue;
                return false;
            }
        }
        return Result2<string>.IsOkValue( result );
    }

    protected override bool ShouldRaiseChanged<T>( T newValue , T oldValue , ChangeFlags flags = default , string propertyName = null )
    {
        // Values set by the deserializer raise no change events and add no history.
        if ( IsDeserializing )
            return false;
        // A null comparer means every raised change is recorded, including equal values if the
        // base lets them through.
        if ( ( flags & ChangeFlags.Untracked ) == 0 && ( flags & ChangeFlags.SkipHistory ) == 0 && TracksChanges )
            RecordChange( propertyName , oldValue , newValue , null );
        return true;
    }
    #endregion

    #region Data Errors

    /// <summary>
    /// Gets a value indicating whether the model raises error notifications.
    /// </summary>
    protected bool RaisesErrorsChanged => ( Capabilities & CapabilityFlags.ErrorNotifications ) != 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// When overridden, the setter must also work: TryStoreError assigns it when the first error is
    /// added, and this default setter throws InvalidOperationException.
    /// </summary>
    protected virtual Dictionary<string , Result2<string>> ErrorsByProperty {
        get
        {
            return null;
        }
        set
        {
            throw new InvalidOperationException( );
        }
    }

    protected int ErrorCount => ErrorsByProperty?.Count ?? 0;

    /// <summary>
    /// force bypasses the HasWriters suppression. When nothing was stored, args is null and only a
    /// zero-crossing of the error count can still raise a notification.
    /// </summary>
    protected void SetError( string message , string propertyName = null , bool force = false )
    {
        bool changed , countChanged;
        changed = TryStoreError( message , propertyName , out countChanged );
        RaiseErrorsChanged( args        : ( changed ?
                                                ( string.IsNullOrEmpty( propertyName ) ?
                                                    AllErrorsChangedArgs :
                                                    new DataErrorsChangedEventArgs( propertyName ) ) :
                                                null ) ,
                            force       : force ,
                            countChanged: countChanged );
    }

    /// <summary>
    /// Returns whether the error dictionary changed; names without text are ignored and report no
    /// change.
    /// </summary>
    private bool TryStoreError( string message
                              , string propertyName
                              , out bool countChanged )
    {
        countChanged = false;
        if ( StringHelpers.IsNullOrEmptyText( propertyName ) )
            return false;
        int count = ErrorCount;
        bool handled;
        if ( message == null )
            handled = ErrorsByProperty?.Remove( propertyName ) ?? false;
        else
        {
            var errors = ErrorsByProperty ?? ( ErrorsByProperty = new Dictionary<string , Result2<string>>( StringComparer.Ordinal ) );
            // Re-setting the same message changes nothing and raises nothing.
            if ( errors.TryGetValue( propertyName , out var current ) && current.Equals( message ) )
                return false;
            errors[ propertyName ] = Result2<string>.FromValue( message );
            handled = true;
        }

        int newCount = ErrorCount;
        // Only crossings of zero count, because only they change HasErrors. Example: 0 to 1 or 1
        // to 0 sets countChanged; 2 to 3 does not.
        countChanged = count != newCount && ( count == 0 || newCount == 0 );

        return handled;
    }

    private void RaiseErrorsChanged( DataErrorsChangedEventArgs args ,
                                     bool force ,
                                     bool countChanged )
    {
        // While HasWriters is true and force is false, both the ErrorsChanged event and the
        // HasErrors notification are dropped.
        if ( HasWriters && !force )
            return;

        if ( args != null )
            ErrorsChanged?.Invoke( this , args );

        if ( countChanged )
            RaisePropertyChangedEvent( HasErrorsChangedArgs , default );
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public bool HasErrors {
        get
        {
            return ErrorCount > 0;
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public virtual bool IsValid
    {
        get { return ErrorCount == 0; }
    }

    /// <summary>
    /// Never returns null: without a property name it yields all stored results, otherwise a
    /// one-element array or an empty array.
    /// </summary>
    public virtual IEnumerable GetErrors( string propertyName = null )
    {
        Result2<string> error = default;
        if ( !StringHelpers.HasText( propertyName ) )
            return (IEnumerable)ErrorsByProperty?.Values ?? Array.Empty<Result2<string>>( );
        return ( ErrorsByProperty?.TryGetValue( propertyName , out error ) ?? false ) ?
                    new[] { error } :
                    Array.Empty<Result2<string>>( );
    }
    #endregion

    #region Change History
    protected bool TracksChanges {
        get
        {
            return ( Capabilities & CapabilityFlags.ChangeTracking ) != 0;
        }
    }

    /// <summary>
    /// Passed as capacity to NavigableList only when the history is first created; later changes to
    /// this value do not resize it.
    /// </summary>
    protected virtual int MaxChanges {
        get
        {
            return 100;
        }
    }

    /// <summary>
    /// Same pattern as ErrorsByProperty: RecordChange assigns the setter when the first change is
    /// recorded.
    /// </summary>
    protected virtual NavigableList<KeyValuePair<PropertyInfo , ValuePair<object>>> ChangeHistory {
        get
        {
            return null;
        }
        set
        {
            throw new InvalidOperationException( );
        }
    }

    /// <summary>
    /// Each entry pairs the property with (value to redo to, value to undo to).
    /// </summary>
    protected void RecordChange<T>( string propertyName , T oldValue , T newValue , IEqualityComparer<T> comparer = null )
    {
        // Restoring is set by Undo, Redo, EndEdit and resetting ApplyCachedValues, so replayed
        // values are not recorded again; Updating is set by BeginUpdate.
        if ( propertyName == null ||
            ( _state & ( StateFlags.Restoring | StateFlags.Updating ) ) != 0 )
            return;

        if ( !TryGetProperty( propertyName , out var property , false ) )
            return;

        // An empty history first gets a baseline entry holding the old value twice, so undo can
        // return to the starting value. Example: Name "a" to "b" on an empty history yields
        // (Name,(a,a)) then (Name,(b,a)).
        if ( !( ChangeHistory?.Count > 0 ) )
        {
            ChangeHistory ??= new NavigableList<KeyValuePair<PropertyInfo , ValuePair<object>>>( MaxChanges );
            ChangeHistory.Add( new KeyValuePair<PropertyInfo , ValuePair<object>>( property , new ValuePair<object>( oldValue , oldValue ) ) );
        }

        // The equality check runs after the baseline, so the baseline can be added even when
        // nothing changed.
        if ( comparer != null && comparer.Equals( oldValue , newValue ) )
            return;

        ChangeHistory.Add( new KeyValuePair<PropertyInfo , ValuePair<object>>( property , new ValuePair<object>( newValue , oldValue ) ) );
        RaiseHistoryChanged( );
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public int UndoCount {
        get
        {
            // Both counts come from the history list's cursor and are zero when no history exists.
            return ChangeHistory?.PreviousIndex ?? 0;
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public bool CanUndo {
        get
        {
            return UndoCount > 0;
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public int RedoCount {
        get
        {
            return ChangeHistory?.RemainingCount ?? 0;
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public bool CanRedo {
        get
        {
            return RedoCount > 0;
        }
    }

    /// <summary>
    /// Nested calls return a no-op disposable, so only the outermost scope clears Updating; changes
    /// made inside the scope are not recorded. Updating is not a deferring flag, so clearing it
    /// does not flush.
    /// </summary>
    public IDisposable BeginUpdate( )
    {
        if ( ( _state & StateFlags.Updating ) != 0 )
            return WaitableDisposable.DefaultDisposable( );
        State |= StateFlags.Updating;
        return new DeferredAction( ( ) =>
        {
            State &= ~StateFlags.Updating;
        } , false );
    }

    /// <summary>
    /// Returns the number of positions the cursor moved, computed from Index2 before and after;
    /// zero when there is no history, steps is below one, no entry is reached or the list did not
    /// move.
    /// </summary>
    public int Undo( int steps = 1 )
    {
        if ( ChangeHistory == null || steps < 1 )
            return 0;

        int startIndex = ChangeHistory.Index2;
        var ( property , values ) = ChangeHistory.Move( Direction.Forward , steps );
        // Undo applies the second value of the entry reached after moving, the value that preceded
        // that change.
        var ( _ , oldValue ) = values;
        if ( property == null || !ChangeHistory.IsMoved )
            return 0;

        // Restoring keeps the reflected setter from recording this replay; restoring the scope in
        // finally also runs when the setter throws.
        var scope = CoreHelpers.CreateRefForEnum( StateFlags.Restoring , ref _state , false );
        try
        {
            property.SetValue( this , oldValue );
        }
        finally
        {
            scope.Restore( );
        }
        RaiseHistoryChanged( );
        return startIndex - ChangeHistory.Index2;
    }

    public int Redo( int steps = 1 )
    {
        if ( ChangeHistory == null || steps < 1 )
            return 0;

        // Unlike Undo, the entry is read before moving, and its first value, the changed value, is
        // applied.
        int startIndex = ChangeHistory.Index2;
        var ( property , values ) = ChangeHistory.Current;
        var ( newValue , _ ) = values;
        ChangeHistory.Move( Direction.Backward , steps );
        if ( property == null || !ChangeHistory.IsMoved )
            return 0;

        var scope = CoreHelpers.CreateRefForEnum( StateFlags.Restoring , ref _state , false );
        try
        {
            property.SetValue( this , newValue );
        }
        finally
        {
            scope.Restore( );
        }
        RaiseHistoryChanged( );
        return startIndex - ChangeHistory.Index2;
    }

    private void RaiseHistoryChanged( )
    {
        // One batched notification for the four history-related property names, raised after every
        // record, undo and redo.
        RaisePropertyChangedMany( [
                        Decoder2.Decode( "" ) ,
                        Decoder2.Decode( "" ) ,
                        Decoder2.Decode( "" ) ,
                        Decoder2.Decode( "" ) ] );
    }
    #endregion

    #region Pending Edits
    /// <summary>
    /// Null means no edit session; HasPendingValues tests for null, not for count, so an empty
    /// dictionary still marks an open session.
    /// </summary>
    protected virtual Dictionary<PropertyInfo , object> PendingValues {
        get
        {
            return null;
        }
        set
        {
            throw new InvalidOperationException( );
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public bool HasPendingValues {
        get
        {
            return PendingValues != null;
        }
    }

    public void BeginEdit( )
    {
        // An existing container is reused, so calling BeginEdit again keeps values already
        // buffered; OnBeginEdit runs on every call.
        PendingValues ??= new Dictionary<PropertyInfo , object>( );
        OnBeginEdit( );
    }

    protected virtual void OnBeginEdit( )
    {

    }

    /// <summary>
    /// Applies the pending values to the model and optionally releases the pending container.
    /// </summary>
    public void EndEdit( bool release = true )
    {
        if ( PendingValues?.Count > 0 )
        {
            var pending = PendingValues;
            // Restoring stops RecordChange from recording these values twice, and ApplyingValues
            // stops ValidateChange from buffering them again, which also keeps the dictionary
            // unchanged while it is enumerated.
            var scope = CoreHelpers.CreateRefForEnum( StateFlags.Restoring | StateFlags.ApplyingValues , ref _state , true );
            try
            {
                foreach ( var ( property , value ) in PendingValues )
                {
                    property.SetValue( this , value );
                }
                // Released inside the try; the local pending still holds the values for the hook
                // below.
                if ( release )
                    PendingValues = null;
            }
            finally
            {
                scope.Restore( );
            }
            // Needed because the scope wrote _state directly and the State setter's flush did not
            // run.
            if ( !IsDeferred )
                FlushDeferredActions( );
            // The dictionary is cleared right after the hook, so an override must copy any values
            // it needs later.
            OnEndEdit( pending , release );
            pending.Clear( );
        }
        // Reached with an open session only when no values were applied or release is false; in
        // the release case here, OnEditFinished runs when the session held no values.
        if ( release && HasPendingValues )
        {
            PendingValues = null;
            OnEditFinished( );
        }
    }

    protected virtual void OnEndEdit( IReadOnlyDictionary<PropertyInfo , object> values ,
                                      bool released )
    {

    }

    /// <summary>
    /// Discards the pending values and optionally releases the pending container.
    /// </summary>
    public void CancelEdit( bool release = true )
    {
        // Discards buffered values without applying them; history entries recorded when they were
        // buffered remain.
        if ( !HasPendingValues )
            return;

        var pending = PendingValues;
        if ( release )
            PendingValues = null;
        // The hook gets a read-only view that is emptied right after it returns.
        OnCancelEdit( pending.AsReadOnly( ) , release );
        pending.Clear( );
        if ( release )
            OnEditFinished( );
    }

    protected virtual void OnCancelEdit( IReadOnlyDictionary<PropertyInfo , object> values , bool released )
    {

    }

    protected virtual void OnEditFinished( )
    {

    }
    #endregion

    #region Snapshots and Deferred Actions
    /// <summary>
    /// Creates a snapshot of the current values of the serializable properties.
    /// </summary>
    public ObjectPair CreateSnapshot( object state = null )
    {
        // The snapshot holds a new dictionary of current property values paired with this
        // instance.
        PropertyValueMap map = PropertyCache;
        if ( map == null )
            return ObjectPair.GetEmpty( );
        else
            return new ObjectPair( map.BuildValues( this ) , this );
    }

    /// <summary>
    /// Sets the property values held by a snapshot.
    /// </summary>
    public bool RestoreSnapshot( ObjectPair snapshot , object state = null )
    {
        // Only snapshots whose first item is a property-to-value dictionary are accepted; anything
        // else returns false and changes nothing.
        if ( snapshot.First is not IReadOnlyDictionary<PropertyInfo , object> values )
            return false;
        bool result = false;
        // Only ApplyingValues is set, not Restoring, so restored values are recorded in history
        // when tracking is on but are not buffered into an open edit.
        var scope = CoreHelpers.CreateRefForEnum( StateFlags.ApplyingValues , ref _state , true );
        try
        {
            result = PropertyReflection.TrySetPropertyValues( this , values , false );
        }
        finally
        {
            scope.Restore( );
        }
        if ( !IsDeferred )
            FlushDeferredActions( );

        return result;
    }

    /// <summary>
    /// Gets a value indicating whether notifications are deferred.
    /// </summary>
    protected bool IsDeferred => ( _state & ( StateFlags.Deserializing | StateFlags.ApplyingValues | StateFlags.Suspended ) ) != 0;

    protected virtual NotSupportedStub<Action> DeferredActions => _deferredActions;

    /// <summary>
    /// Does nothing while still deferred or when no queue exists; otherwise drains and runs each
    /// action, invalidates the queue, then calls OnFlushed.
    /// </summary>
    private void FlushDeferredActions( )
    {
        if ( IsDeferred || DeferredActions is not { } actions )
            return;

        while ( actions.TryTake( out var action ) )
        {
            action( );
        }
        actions.Invalidate( );
        OnFlushed( );
    }

    protected virtual void OnFlushed( )
    {

    }

    /// <summary>
    /// Nested calls return an empty scope, so only the outermost scope ends suspension; clearing
    /// through the State setter flushes when no other deferring flag remains.
    /// </summary>
    public ActionScope SuspendNotifications( )
    {
        if ( ( _state & StateFlags.Suspended ) != 0 )
            return ActionScope.Empty( );
        State |= StateFlags.Suspended;
        return new ActionScope( ( ) =>
            {
                State &= ~StateFlags.Suspended;

                if ( !IsDeferred )
                    FlushDeferredActions( );
            } );
    }
    #endregion

    #region Property Cache
    protected bool UsesPropertyCache => ( Capabilities & CapabilityFlags.PropertyCache ) != 0;

    protected IReadOnlyDictionary<PropertyInfo , object> CachedProperties
    {
        get
        {
            // Returns null unless the capability is on and the type's map exists and has entries;
            // the values are those captured when the map was created.
            if ( !UsesPropertyCache ||
                !_propertyMaps.TryGetValue( GetType( ) , out var map ) ||
                !( map?.Count > 0 ) )
                return null;
            return map;
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    [Browsable( false )]
    public virtual bool HasCachedProperties => CachedProperties != null;

    public virtual bool TryApplyCachedValues( )
    {
        return ApplyCachedValues( false );
    }

    /// <summary>
    /// With recordChanges false, history is cleared and Restoring is set, resetting to the cached
    /// values as a fresh start with no entries; with true, the reset is recorded like any other
    /// change.
    /// </summary>
    protected bool ApplyCachedValues( bool recordChanges )
    {
        var values = CachedProperties;
        if ( values == null )
            return false;

        if ( !recordChanges )
            ChangeHistory?.Clear( );

        bool result = false;
        var scope = CoreHelpers.CreateRefForEnum( StateFlags.ApplyingValues | ( recordChanges ? 0 : StateFlags.Restoring ) , ref _state , true );
        try
        {
            result = PropertyReflection.TrySetPropertyValues( this , values , false );
        }
        finally
        {
            scope.Restore( );
        }
        if ( !IsDeferred )
            FlushDeferredActions( );
        return result;
    }

    protected PropertyValueMap PropertyCache => GetOrCreatePropertyMap( false );

    /// <summary>
    /// The first call for a type decides the map; captureValues has no effect once it exists. Name
    /// lookups follow the JSON options' case sensitivity, so names match the way the deserializer
    /// reads them.
    /// </summary>
    private PropertyValueMap GetOrCreatePropertyMap( bool captureValues = false )
    {
        Type type = GetType( );
        if ( !_propertyMaps.TryGetValue( type , out var map ) )
        {
            _propertyMaps[ type ] = map = new PropertyValueMap(
                GetSerializableProperties( ) ,
                captureValues ? this : null ,
                JsonOptions?.PropertyNameCaseInsensitive ?? false ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal );
        }
        return map;
    }

    protected virtual IEnumerable<PropertyInfo> GetSerializableProperties( )
    {
        // Keeps readable and writable properties that are not special-name and carry no JSON
        // ignore attribute.
        return PropertyReflection.GetFilteredProperties( GetType( ) , true , false , property =>
            property.CanRead && property.CanWrite && !property.IsSpecialName &&
            !property.CustomAttributes.Any( attribute => attribute.AttributeType == JsonHelper.IgnoreAttributeType ) );
    }

    /// <summary>
    /// Fails for names without text or names not in the map; with throwIfMissing a missing name
    /// throws DefaultStateException with a null property instead.
    /// </summary>
    protected bool TryGetProperty( string propertyName , out PropertyInfo property , bool throwIfMissing = false )
    {
        property = null;
        if ( StringHelpers.IsNullOrEmptyText( propertyName ) )
            return false;

        PropertyValueMap map = PropertyCache;
        if ( !( map?.Count > 0 ) || !map.TryGetValue( propertyName , out property ) )
        {
            if ( !throwIfMissing )
                return false;
            throw new DefaultStateException( property , null , null );
        }
        return true;
    }
    #endregion

    #region Cloning and Serialization
    /// <summary>
    /// Round-trips through a JSON string with this type's options, so only serialized properties
    /// are copied and the serialize and deserialize callbacks run on both objects.
    /// </summary>
    public DataEntity CloneViaJson( )
    {
        JsonSerializerOptions options = JsonOptions;
        return (DataEntity)JsonHelper.DeserializeFromString(
            JsonHelper.SerializeToString( this , Either<JsonSerializerOptions , JsonTypeInfo>.Left( options ) , null ) ,
            GetType( ) ,
            Either<JsonSerializerOptions , JsonTypeInfo>.Left( options ) ,
            null );
    }

    object ICloneable.Clone( )
    {
        return CloneViaJson( );
    }

    public T CloneAs<T>( ) where T : DataEntity
    {
        // Throws InvalidCastException when the clone's runtime type is not a T.
        return (T)CloneViaJson( );
    }

    public static JsonSerializerOptions DefaultJsonOptions => JsonHelper.CompactOptions;

    protected virtual JsonSerializerOptions JsonOptions => DefaultJsonOptions;

    protected virtual IJsonTypeInfoResolver TypeInfoResolver => JsonHelper.Resolver;

    protected JsonTypeInfo TypeInfo
    {
        get
        {
            // Tries the resolver first and falls back to building type info from JsonOptions;
            // AssignOut captures the runtime type for that fallback. The result is cached, so
            // later changes to the overrides have no effect.
            return _typeInfo ??= ( JsonHelper.TryGetTypeInfo( CoreHelpers.AssignOut( GetType( ) , out var type ) , out var info , TypeInfoResolver , JsonOptions , Grade.Full , true )
                ? info
                : JsonTypeInfo.CreateJsonTypeInfo( type , JsonOptions ) );
        }
    }

    JsonTypeInfo IJsonTypedObject.JsonTypeInfo => TypeInfo;

    protected virtual void OnSerializationEnded( )
    {

    }

    protected void EndSerializing( )
    {
        // Serializing is not a deferring flag, so clearing it never flushes deferred actions.
        State &= ~StateFlags.Serializing;
        OnSerializationEnded( );
    }

    void IJsonOnSerialized.OnSerialized( ) { EndSerializing( ); }

    protected virtual void OnSerializationStarted( )
    {

    }

    protected void BeginSerializing( )
    {
        State |= StateFlags.Serializing;
        OnSerializationStarted( );
    }

    void IJsonOnSerializing.OnSerializing( ) { BeginSerializing( ); }

    protected bool IsDeserializing => ( _state & StateFlags.Deserializing ) != 0;

    protected virtual void OnDeserializationEnded( )
    {

    }

    protected void EndDeserializing( )
    {
        // Cleared through the State setter, so queued actions flush here if no other deferring
        // flag remains.
        State &= ~StateFlags.Deserializing;
        OnDeserializationEnded( );
    }

    void IJsonOnDeserialized.OnDeserialized( ) { EndDeserializing( ); }

    protected virtual void OnDeserializationStarted( )
    {

    }

    protected void BeginDeserializing( )
    {
        // While set, ShouldRaiseChanged suppresses events and history, and deferred actions wait.
        State |= StateFlags.Deserializing;
        OnDeserializationStarted( );
    }

    void IJsonOnDeserializing.OnDeserializing( ) { BeginDeserializing( ); }
    #endregion

    #region Property Value Map
    /// <summary>
    /// Maps property names to properties and properties to their captured values.
    /// </summary>
    protected partial class PropertyValueMap : IReadOnlyDictionary<PropertyInfo , object> , IReadOnlyDictionary<string , PropertyInfo>
    {
        /// <summary>
        /// Bidirectional index: name to entry and property to entry, where each entry also carries
        /// a captured value.
        /// </summary>
        private readonly BiDictionary2<string , PropertyInfo , PropertyValueEntry> _entries;

        public PropertyValueMap( IEnumerable<PropertyInfo> properties , object source = null , StringComparison? comparison = null )
        {
            // Without a source every captured value is null; a property whose value cannot be read
            // is captured as null.
            var entries = source == null
                ? properties.Select( property => ( property.Name , property , new PropertyValueEntry( property , null ) ) )
                : properties.Select( property => ( property.Name , property , new PropertyValueEntry( property , PropertyReflection.TryGetPropertyValue( property , source , out var value ) ? value : null ) ) );
            // Without a comparison, names are matched ordinally.
            StringComparer comparer = comparison.HasValue
                ? StringHelpers.GetComparer( comparison.Value )
                : StringComparer.Ordinal;
            _entries = new BiDictionary2<string , PropertyInfo , PropertyValueEntry>( entries , comparer , EqualityComparer<PropertyInfo>.Default );
        }

        public IReadOnlyDictionary<PropertyInfo , object> BuildValues( object source )
        {
            // Builds a new dictionary from the live source rather than the captured values;
            // unreadable properties map to null.
            return _entries.InverseKeys.ToDictionary(
                property => property ,
                property => PropertyReflection.TryGetPropertyValue( property , source , out var value ) ? value : null );
        }

        public bool TryGetValue( PropertyInfo property , out object value )
        {
            bool found = _entries.TryGetValue( property , out var entry );
            // Returns the value captured at construction, not the current one.
            value = found ? entry.Value2 : null;
            return found;
        }

        public bool TryGetValue( string name , out PropertyInfo property )
        {
            bool found = _entries.TryGetForward( name , out var entry );
            property = found ? entry.Property : null;
            return found;
        }

        /// <summary>
        /// Unlike TryGetValue, these indexers go straight to the underlying dictionary for missing
        /// keys.
        /// </summary>
        public object this[ PropertyInfo property ] => _entries[ property ].Value2;

        public PropertyInfo this[ string name ] => _entries[ name ].Property;

        public int Count => _entries.Count;

        /// <summary>
        /// Yields each property with its captured value.
        /// </summary>
        public IEnumerator<KeyValuePair<PropertyInfo , object>> GetEnumerator( )
        {
            var entries = _entries.GetInverseEntries( );
            while ( entries.MoveNext( ) )
            {
                var entry = entries.Current;
                yield return new KeyValuePair<PropertyInfo , object>( entry.Key , entry.Value.Value2 );
            }
        }

        IEnumerator<KeyValuePair<string , PropertyInfo>> IEnumerable<KeyValuePair<string , PropertyInfo>>.GetEnumerator( )
        {
            var entries = _entries.GetForwardEntries( );
            while ( entries.MoveNext( ) )
            {
                var entry = entries.Current;
                yield return new KeyValuePair<string , PropertyInfo>( entry.Key , entry.Value.Property );
            }
        }

        IEnumerator IEnumerable.GetEnumerator( )
        {
            // The non-generic enumerator returns the underlying dictionary's own entries, not the
            // pairs yielded by the generic enumerators.
            return _entries.GetEnumerator( );
        }

        /// <summary>
        /// Value equality over both the property and the captured value, matching the hash code
        /// below.
        /// </summary>
        internal struct PropertyValueEntry
        {
            private readonly PropertyInfo _property;
            private readonly object _value;

            public PropertyValueEntry( PropertyInfo property , object value = null )
            {
                _property = property;
                _value = value;
            }

            public PropertyInfo Property => _property;

            public object Value2 => _value;

            public override string ToString( )
            {
                return Property.Name;
            }

            public static bool operator !=( PropertyValueEntry left , PropertyValueEntry right )
            {
                return !( left == right );
            }

            public static bool operator ==( PropertyValueEntry left , PropertyValueEntry right )
            {
                return left.Equals( right );
            }

            public override int GetHashCode( )
            {
                return EqualityComparer<PropertyInfo>.Default.GetHashCode( _property ) * -1521134295 + EqualityComparer<object>.Default.GetHashCode( _value );
            }

            public override bool Equals( object obj )
            {
                return obj is PropertyValueEntry other && Equals( other );
            }

            public bool Equals( PropertyValueEntry other )
            {
                return EqualityComparer<PropertyInfo>.Default.Equals( _property , other._property ) &&
                       EqualityComparer<object>.Default.Equals( _value , other._value );
            }
        }
    }
    #endregion
}
