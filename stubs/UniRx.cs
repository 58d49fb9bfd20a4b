// Stand-in for the UniRx plug-in: subjects, reactive properties, timers on the player loop, the few
// operators the game uses and the trigger components for disable, destroy and clicks. Not UniRx.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx {
  public struct Unit { public static readonly Unit Default = default; }

  public interface ISubject<T> : IObserver<T>, IObservable<T> { }

  class Observer<T> : IObserver<T> {
    readonly Action<T> next;
    readonly Action completed;
    public Observer(Action<T> next, Action completed = null) { this.next = next; this.completed = completed; }
    public void OnNext(T value) => next(value);
    public void OnCompleted() => completed?.Invoke();
    public void OnError(Exception error) => throw error;
  }

  class Observable<T> : IObservable<T> {
    readonly Func<IObserver<T>, IDisposable> subscribe;
    public Observable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
    public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
  }

  /// <summary>Runs its action once on Dispose; an inner disposable set after that is disposed at once.</summary>
  class Disposable : IDisposable {
    Action dispose;
    IDisposable inner;
    bool disposed;
    public Disposable(Action dispose = null) { this.dispose = dispose; }
    public void Set(IDisposable d) {
      if (disposed) d.Dispose();
      else inner = d;
    }
    public void Dispose() {
      if (disposed) return;
      disposed = true;
      dispose?.Invoke();
      inner?.Dispose();
    }
  }

  public class Subject<T> : ISubject<T> {
    readonly List<IObserver<T>> observers = new List<IObserver<T>>();
    public void OnNext(T value) {
      foreach (var o in observers.ToArray()) if (observers.Contains(o)) o.OnNext(value);
    }
    public void OnCompleted() {
      foreach (var o in observers.ToArray()) o.OnCompleted();
      observers.Clear();
    }
    /// <summary>
    /// This throws at once, whereas a UniRx Subject passes the error on to its observers.
    /// </summary>
    public void OnError(Exception error) => throw error;
    /// <summary>
    /// A subscriber added after OnCompleted is still kept and gets later OnNext calls, whereas a
    /// UniRx Subject completes such an observer at once and ignores values sent after completion.
    /// </summary>
    public IDisposable Subscribe(IObserver<T> observer) {
      observers.Add(observer);
      return new Disposable(() => observers.Remove(observer));
    }
  }

  /// <summary>Subscribe hands the current value first; a set that changes the value is passed on.</summary>
  [Serializable]
  public class ReactiveProperty<T> : IObservable<T> {
    [NonSerialized] Subject<T> changes;
    T current;
    public ReactiveProperty() { }
    public ReactiveProperty(T initialValue) { current = initialValue; }
    public T Value {
      get => current;
      set {
        if (EqualityComparer<T>.Default.Equals(current, value)) return;
        current = value;
        changes?.OnNext(value);
      }
    }
    public IDisposable Subscribe(IObserver<T> observer) {
      var d = (changes ??= new Subject<T>()).Subscribe(observer);
      observer.OnNext(current);
      return d;
    }
  }

  [Serializable] public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
  [Serializable] public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } public BoolReactiveProperty(bool v) : base(v) { } }

  public class CompositeDisposable : IDisposable {
    readonly List<IDisposable> items = new List<IDisposable>();
    bool disposed;
    public void Add(IDisposable item) {
      if (disposed) item.Dispose();
      else items.Add(item);
    }
    public void Clear() {
      var all = items.ToArray();
      items.Clear();
      foreach (var d in all) d.Dispose();
    }
    public void Dispose() {
      disposed = true;
      Clear();
    }
  }

  public static class Observable {
    /// <summary>One value after the delay, in scaled time on the player loop.</summary>
    public static IObservable<long> Timer(TimeSpan dueTime) => new Observable<long>(o => {
      bool live = true;
      Engine.Schedule((float)dueTime.TotalSeconds, false, () => {
        if (!live) return;
        o.OnNext(0);
        o.OnCompleted();
      });
      return new Disposable(() => live = false);
    });

    /// <summary>One value at the end of the frame that is dueTimeFrameCount frames on.</summary>
    public static IObservable<long> TimerFrame(int dueTimeFrameCount) => new Observable<long>(o => {
      int left = dueTimeFrameCount;
      Action tick = null;
      tick = () => {
        if (--left > 0) return;
        Engine.frameHandlers.Remove(tick);
        o.OnNext(0);
        o.OnCompleted();
      };
      Engine.frameHandlers.Add(tick);
      return new Disposable(() => Engine.frameHandlers.Remove(tick));
    });

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

    public static IObservable<T> Take<T>(this IObservable<T> source, int count) => new Observable<T>(o => {
      var d = new Disposable();
      int left = count;
      d.Set(source.Subscribe(new Observer<T>(x => {
        if (left <= 0) return;
        left--;
        o.OnNext(x);
        if (left > 0) return;
        o.OnCompleted();
        d.Dispose();
      }, o.OnCompleted)));
      return d;
    });

    public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) =>
      new Observable<R>(o => source.Subscribe(new Observer<T>(x => o.OnNext(selector(x)), o.OnCompleted)));

    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
      new Observable<T>(o => source.Subscribe(new Observer<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnCompleted)));

    public static IObservable<T> TakeUntil<T, U>(this IObservable<T> source, IObservable<U> other) => new Observable<T>(o => {
      var d = new Disposable();
      IDisposable stop = null;
      stop = other.Subscribe(new Observer<U>(_ => { o.OnCompleted(); d.Dispose(); stop?.Dispose(); }));
      d.Set(source.Subscribe(new Observer<T>(o.OnNext, o.OnCompleted)));
      return new Disposable(() => { stop.Dispose(); d.Dispose(); });
    });

    /// <summary>The subscription ends when the object is next disabled.</summary>
    public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject gameObject) =>
      source.TakeUntil((gameObject.GetComponent<Triggers.ObservableDisableTrigger>() ?? gameObject.AddComponent<Triggers.ObservableDisableTrigger>()).onDisable);

    public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable {
      container.Add(disposable);
      return disposable;
    }

    /// <summary>Disposed when the component's object is destroyed.</summary>
    public static T AddTo<T>(this T disposable, Component component) where T : IDisposable {
      if (!component) {
        disposable.Dispose();
        return disposable;
      }
      var go = component.gameObject;
      (go.GetComponent<Triggers.ObservableDestroyTrigger>() ?? go.AddComponent<Triggers.ObservableDestroyTrigger>()).disposables.Add(disposable);
      return disposable;
    }

    public static IObservable<Unit> OnClickAsObservable(this Button button) => new Observable<Unit>(o => {
      UnityEngine.Events.UnityAction call = () => o.OnNext(Unit.Default);
      button.onClick.AddListener(call);
      return new Disposable(() => button.onClick.RemoveListener(call));
    });
  }
}

namespace UniRx.Triggers {
  public class ObservableDisableTrigger : MonoBehaviour {
    internal readonly Subject<Unit> onDisable = new Subject<Unit>();
    void OnDisable() => onDisable.OnNext(Unit.Default);
  }

  public class ObservableDestroyTrigger : MonoBehaviour {
    internal readonly CompositeDisposable disposables = new CompositeDisposable();
    void OnDestroy() => disposables.Dispose();
  }

  public class ObservablePointerClickTrigger : MonoBehaviour, IPointerClickHandler {
    internal readonly Subject<PointerEventData> onClick = new Subject<PointerEventData>();
    public void OnPointerClick(PointerEventData eventData) => onClick.OnNext(eventData);
  }

  public static class ObservableTriggerExtensions {
    public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component) =>
      (component.GetComponent<ObservablePointerClickTrigger>() ?? component.gameObject.AddComponent<ObservablePointerClickTrigger>()).onClick;
  }
}
