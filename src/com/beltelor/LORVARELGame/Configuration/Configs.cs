/*
 * Read-only configuration records for an age question, OGury, Vungle and incentivized ad networks,
 * plus a helper that turns a config read into an Either. Each record is filled through its
 * constructor and exposes readonly fields, and the ToString overrides label every field for logs.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Configuration;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.Configuration {
  public partial struct AgeQuestionCfg {
    public readonly string questionText;
    public readonly string disclaimerText;
    public readonly IList<Opt> options;

    public AgeQuestionCfg(
      string questionText, string disclaimerText, IList<Opt> options
    ) {
      this.questionText = questionText;
      this.disclaimerText = disclaimerText;
      this.options = options;
    }

    public override string ToString() {
      return $"{nameof(AgeQuestionCfg)}["+
        $"{nameof(questionText)}: {questionText}, " +
        $"{nameof(disclaimerText)}: {disclaimerText}, " +
        $"{nameof(options)}: {options}]";
    }

    /// <summary>
    /// One choice in the age question: the shown text plus exactly one outcome, NotNow, Never or
    /// Answer, held in a OneOf.
    /// </summary>
    public struct Opt {
      public readonly string text;
      public readonly OneOf<NotNow, Never, Answer> details;

      public Opt(string text, OneOf<NotNow, Never, Answer> details) {
        this.text = text;
        this.details = details;
      }
    }

    public partial struct NotNow {
      /// <summary>
      /// Either a NextSession marker or an int, so the next showing is tied either to the next
      /// session or to a number.
      /// </summary>
      public readonly Either<NextSession, int> nextShowAfter;
      public readonly bool allowSubmit;

      public NotNow(Either<NextSession, int> nextShowAfter, bool allowSubmit) {
        this.nextShowAfter = nextShowAfter;
        this.allowSubmit = allowSubmit;
      }
    }

    public struct Answer {
      /// <summary>
      /// The value this option stands for when it is chosen.
      /// </summary>
      public readonly string value;

      public Answer(string value) {
        this.value = value;
      }
    }
  }

  public struct OGuryCfg {
    public readonly bool eulaAtInit;
    public readonly float maxWaitForAdSeconds;

    public OGuryCfg(bool eulaAtInit, float maxWaitForAdSeconds) {
      this.eulaAtInit = eulaAtInit;
      this.maxWaitForAdSeconds = maxWaitForAdSeconds;
    }

    public override string ToString() {
      return $"OGury[" +
        $"{nameof(eulaAtInit)}: {eulaAtInit}, " +
        $"{nameof(maxWaitForAdSeconds)}: {maxWaitForAdSeconds}]";
    }
  }

  public struct VungleCfg {
    public readonly string appId;

    public VungleCfg(string appId) {
      this.appId = appId;
    }

    public override string ToString() {
      return $"Vungle[appId: {appId}]";
    }
  }

  public struct IncentivizedCfg {
    public readonly AdNetworks.AdNetworkEmitter adNetworks;

    public IncentivizedCfg(AdNetworks.AdNetworkEmitter adNetworks) {
      this.adNetworks = adNetworks;
    }

    public override string ToString() {
      return $"Incentivized[adNetworks: {adNetworks}]";
    }
  }

  public static class ReadErrorExts {
    /// <summary>
    /// Runs reader through doTry. A failed Try becomes Left with a ReadError that pairs this config
    /// with the error, and a successful one becomes Right with the read value.
    /// </summary>
    public static Either<ReadError, A> tryRead<A>(
      this IConfig config, Fn<A> reader
    ) {
      return F.doTry(reader).toEither.mapLeft(
        e => new ReadError(config, e)
      );
    }
  }
}
