/*
 * Holds one controller event record and keeps it current. The constructor takes the id, state,
 * active and acknowledged flags, the source timestamp and the parameters, and stamps the local
 * creation time in UTC. Later updates arrive through CopyFrom, which overwrites the mutable fields
 * from another instance. Delete moves the record to the Deleted state once. Within this class,
 * both of these raise StateChanged through OnStateChanged, and only after the new state is stored.
 * Two static range tables let internal code classify a number with IsInPrimaryRange and
 * IsInSecondaryRange, each a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace Simatic.Advanced;

/// <summary>
/// The abstract base for event records; its constructor is private protected, so only derived types
/// in this assembly can create instances. Every state-bearing field is written through private
/// setters, so a caller outside the class can only change Tag.
/// </summary>
public abstract class PlcEvent
{
	/// <summary>
	/// Table scanned by IsInPrimaryRange. Each entry is a pair of bounds, mostly 7 or 31 apart
	/// (510000–510007, 700100–700131). The scan returns only a bool, so entry order and repeated
	/// entries do not change any answer; they only affect how far the loop runs before a match.
	/// </summary>
	private static readonly Range<long>[] primaryRanges = new Range<long>[]
	{
		new Range<long>(510000L, 510007L),
		new Range<long>(510100L, 510107L),
		new Range<long>(510108L, 510115L),
		new Range<long>(510200L, 510207L),
		new Range<long>(510208L, 510215L),
		new Range<long>(510300L, 510307L),
		new Range<long>(511100L, 511107L),
		new Range<long>(511200L, 511207L),
		new Range<long>(511300L, 511307L),
		new Range<long>(520000L, 520007L),
		new Range<long>(520100L, 520107L),
		new Range<long>(520108L, 520115L),
		new Range<long>(520200L, 520207L),
		new Range<long>(520208L, 520215L),
		new Range<long>(520300L, 520307L),
		new Range<long>(521100L, 521107L),
		new Range<long>(521200L, 521207L),
		new Range<long>(521300L, 521307L),
		new Range<long>(530000L, 530007L),
		new Range<long>(530100L, 530107L),
		new Range<long>(530108L, 530115L),
		new Range<long>(530200L, 530207L),
		new Range<long>(530208L, 530215L),
		new Range<long>(530300L, 530307L),
		new Range<long>(531100L, 531107L),
		new Range<long>(531200L, 531207L),
		new Range<long>(531300L, 531307L),
		new Range<long>(540000L, 540007L),
		new Range<long>(540100L, 540107L),
		new Range<long>(540108L, 540115L),
		new Range<long>(540200L, 540207L),
		new Range<long>(540208L, 540215L),
		new Range<long>(540300L, 540307L),
		new Range<long>(540308L, 540315L),
		new Range<long>(541100L, 541107L),
		new Range<long>(541200L, 541207L),
		new Range<long>(541300L, 541307L),
		new Range<long>(550000L, 550007L),
		new Range<long>(550100L, 550107L),
		new Range<long>(550200L, 550207L),
		new Range<long>(550208L, 550315L),
		new Range<long>(550300L, 550307L),
		new Range<long>(551100L, 551107L),
		new Range<long>(551200L, 551207L),
		new Range<long>(551300L, 551307L),
		new Range<long>(560000L, 560007L),
		new Range<long>(560100L, 560107L),
		new Range<long>(560108L, 560115L),
		new Range<long>(560200L, 560207L),
		new Range<long>(560208L, 560315L),
		new Range<long>(560300L, 560307L),
		new Range<long>(561100L, 561107L),
		new Range<long>(561200L, 561207L),
		new Range<long>(561300L, 561307L),
		new Range<long>(570000L, 570007L),
		new Range<long>(570100L, 570107L),
		new Range<long>(570108L, 570115L),
		new Range<long>(570200L, 570207L),
		new Range<long>(570208L, 570315L),
		new Range<long>(570300L, 570307L),
		new Range<long>(571100L, 571107L),
		new Range<long>(571200L, 571207L),
		new Range<long>(571300L, 571307L),
		new Range<long>(580000L, 580007L),
		new Range<long>(580100L, 580107L),
		new Range<long>(580108L, 580115L),
		new Range<long>(580200L, 580207L),
		new Range<long>(580208L, 580315L),
		new Range<long>(580300L, 580307L),
		new Range<long>(581100L, 581107L),
		new Range<long>(581200L, 581207L),
		new Range<long>(581300L, 581307L),
		new Range<long>(600100L, 600107L),
		new Range<long>(600200L, 600207L),
		new Range<long>(600300L, 600307L),
		new Range<long>(600400L, 600407L),
		new Range<long>(600500L, 600507L),
		new Range<long>(600600L, 600607L),
		new Range<long>(600700L, 600707L),
		new Range<long>(600800L, 600807L),
		new Range<long>(600900L, 600907L),
		new Range<long>(601000L, 601007L),
		new Range<long>(601100L, 601107L),
		new Range<long>(601200L, 601207L),
		new Range<long>(601300L, 601307L),
		new Range<long>(601400L, 601407L),
		new Range<long>(601500L, 601507L),
		new Range<long>(601600L, 601607L),
		new Range<long>(601700L, 601707L),
		new Range<long>(601800L, 601807L),
		new Range<long>(700000L, 700007L),
		new Range<long>(700008L, 700015L),
		new Range<long>(700016L, 700023L),
		new Range<long>(700024L, 700031L),
		new Range<long>(700100L, 700131L),
		new Range<long>(700200L, 700231L),
		new Range<long>(700300L, 700331L),
		new Range<long>(700400L, 700431L),
		new Range<long>(700500L, 700531L),
		new Range<long>(700600L, 700631L),
		new Range<long>(700700L, 700731L),
		new Range<long>(700800L, 700831L),
		new Range<long>(700900L, 700931L),
		new Range<long>(701000L, 701031L),
		new Range<long>(701100L, 701131L),
		new Range<long>(701200L, 701231L),
		new Range<long>(701300L, 701331L),
		new Range<long>(701400L, 701431L),
		new Range<long>(701500L, 701531L),
		new Range<long>(701600L, 701631L),
		new Range<long>(510000L, 510007L),
		new Range<long>(510008L, 510015L),
		new Range<long>(701700L, 701731L),
		new Range<long>(510200L, 510207L),
		new Range<long>(510208L, 510215L),
		new Range<long>(510216L, 510223L),
		new Range<long>(510224L, 510231L),
		new Range<long>(701800L, 701831L),
		new Range<long>(511200L, 511207L),
		new Range<long>(511208L, 511215L),
		new Range<long>(511300L, 511307L),
		new Range<long>(511308L, 511315L),
		new Range<long>(701900L, 701931L),
		new Range<long>(520116L, 520123L),
		new Range<long>(520124L, 520131L),
		new Range<long>(520200L, 520207L),
		new Range<long>(520208L, 520215L),
		new Range<long>(702000L, 702031L),
		new Range<long>(521100L, 521107L),
		new Range<long>(521108L, 521115L),
		new Range<long>(521200L, 521207L),
		new Range<long>(521208L, 521215L),
		new Range<long>(702100L, 702131L),
		new Range<long>(530100L, 530107L),
		new Range<long>(530108L, 530115L),
		new Range<long>(530116L, 530123L),
		new Range<long>(530124L, 530131L),
		new Range<long>(702200L, 702231L),
		new Range<long>(530300L, 530307L),
		new Range<long>(530308L, 530315L),
		new Range<long>(531100L, 531107L),
		new Range<long>(531108L, 531115L),
		new Range<long>(702300L, 702331L),
		new Range<long>(540000L, 540007L),
		new Range<long>(540008L, 540015L),
		new Range<long>(540100L, 540107L),
		new Range<long>(540108L, 540115L),
		new Range<long>(702400L, 702431L),
		new Range<long>(540216L, 540223L),
		new Range<long>(540224L, 540231L),
		new Range<long>(540300L, 540307L),
		new Range<long>(540308L, 540315L),
		new Range<long>(702500L, 702531L),
		new Range<long>(541300L, 541307L),
		new Range<long>(541308L, 541315L),
		new Range<long>(550000L, 550007L),
		new Range<long>(550008L, 550015L),
		new Range<long>(702600L, 702631L),
		new Range<long>(550200L, 550207L),
		new Range<long>(550208L, 550215L),
		new Range<long>(702700L, 702731L),
		new Range<long>(550300L, 550307L),
		new Range<long>(550308L, 550315L),
		new Range<long>(551100L, 551107L),
		new Range<long>(551108L, 551115L),
		new Range<long>(702800L, 702831L),
		new Range<long>(560116L, 560123L),
		new Range<long>(560124L, 560131L),
		new Range<long>(560200L, 560207L),
		new Range<long>(560208L, 560215L),
		new Range<long>(702900L, 702931L),
		new Range<long>(561100L, 561107L),
		new Range<long>(561108L, 561115L),
		new Range<long>(561200L, 561207L),
		new Range<long>(561208L, 561215L),
		new Range<long>(703000L, 703031L),
		new Range<long>(570100L, 570107L),
		new Range<long>(570108L, 570115L),
		new Range<long>(570116L, 570123L),
		new Range<long>(570124L, 570131L),
		new Range<long>(703100L, 703131L),
		new Range<long>(570300L, 570307L),
		new Range<long>(570308L, 570315L),
		new Range<long>(571100L, 571107L),
		new Range<long>(571108L, 571115L),
		new Range<long>(580000L, 580007L),
		new Range<long>(580100L, 580107L),
		new Range<long>(580108L, 580115L),
		new Range<long>(580200L, 580207L),
		new Range<long>(580208L, 580215L),
		new Range<long>(580300L, 580307L),
		new Range<long>(581100L, 581107L),
		new Range<long>(581200L, 581207L),
		new Range<long>(581300L, 581307L),
		new Range<long>(590000L, 590007L),
		new Range<long>(590100L, 590107L),
		new Range<long>(590108L, 590115L),
		new Range<long>(590200L, 590207L),
		new Range<long>(590208L, 590215L),
		new Range<long>(590300L, 590307L),
		new Range<long>(591100L, 591107L),
		new Range<long>(591200L, 591207L),
		new Range<long>(591300L, 591307L),
		new Range<long>(500000L, 500007L),
		new Range<long>(500100L, 500107L),
		new Range<long>(500108L, 500115L),
		new Range<long>(500200L, 500207L),
		new Range<long>(500208L, 500215L),
		new Range<long>(500300L, 500307L),
		new Range<long>(501100L, 501107L),
		new Range<long>(501200L, 501207L),
		new Range<long>(501300L, 501307L),
		new Range<long>(600100L, 600107L),
		new Range<long>(600200L, 600207L),
		new Range<long>(600300L, 600307L),
		new Range<long>(600400L, 600407L),
		new Range<long>(600500L, 600507L),
		new Range<long>(600600L, 600607L),
		new Range<long>(600700L, 600707L),
		new Range<long>(600800L, 600807L),
		new Range<long>(600900L, 600907L),
		new Range<long>(601000L, 601007L),
		new Range<long>(601100L, 601107L),
		new Range<long>(601200L, 601207L),
		new Range<long>(601300L, 601307L),
		new Range<long>(601400L, 601407L),
		new Range<long>(601500L, 601507L),
		new Range<long>(601600L, 601607L),
		new Range<long>(601700L, 601707L),
		new Range<long>(601800L, 601807L),
		new Range<long>(601900L, 601907L),
		new Range<long>(602000L, 602007L),
		new Range<long>(602100L, 602107L),
		new Range<long>(602200L, 602207L),
		new Range<long>(602300L, 602307L),
		new Range<long>(602400L, 602407L),
		new Range<long>(602500L, 602507L),
		new Range<long>(602600L, 602607L),
		new Range<long>(602700L, 602707L),
		new Range<long>(602800L, 602807L),
		new Range<long>(602900L, 602907L),
		new Range<long>(603000L, 603007L),
		new Range<long>(603100L, 603107L),
		new Range<long>(700000L, 700007L),
		new Range<long>(700008L, 700015L),
		new Range<long>(700016L, 700023L),
		new Range<long>(700024L, 700031L),
		new Range<long>(700100L, 700131L),
		new Range<long>(700200L, 700231L),
		new Range<long>(700300L, 700331L),
		new Range<long>(700400L, 700431L),
		new Range<long>(700500L, 700531L),
		new Range<long>(700600L, 700631L),
		new Range<long>(700700L, 700731L),
		new Range<long>(700800L, 700831L),
		new Range<long>(700900L, 700931L),
		new Range<long>(701000L, 701031L),
		new Range<long>(701100L, 701131L),
		new Range<long>(701200L, 701231L),
		new Range<long>(701300L, 701331L),
		new Range<long>(701400L, 701431L),
		new Range<long>(701500L, 701531L),
		new Range<long>(701600L, 701631L),
		new Range<long>(701700L, 701731L),
		new Range<long>(701800L, 701831L),
		new Range<long>(701900L, 701931L),
		new Range<long>(702000L, 702031L),
		new Range<long>(702100L, 702131L),
		new Range<long>(702200L, 702231L),
		new Range<long>(702300L, 702331L),
		new Range<long>(702400L, 702431L),
		new Range<long>(702500L, 702531L),
		new Range<long>(702600L, 702631L),
		new Range<long>(702700L, 702731L),
		new Range<long>(702800L, 702831L),
		new Range<long>(702900L, 702931L),
		new Range<long>(703000L, 703031L),
		new Range<long>(703100L, 703131L)
	};

	/// <summary>
	/// Table scanned by IsInSecondaryRange, built the same way as primaryRanges. Some bounds occur
	/// in both tables (510100–510107 is in each), so a value can satisfy both checks; callers
	/// cannot treat the two tests as mutually exclusive.
	/// </summary>
	private static readonly Range<long>[] secondaryRanges = new Range<long>[]
	{
		new Range<long>(510008L, 510015L),
		new Range<long>(510116L, 510123L),
		new Range<long>(510124L, 510131L),
		new Range<long>(510216L, 510223L),
		new Range<long>(510224L, 510231L),
		new Range<long>(510308L, 510315L),
		new Range<long>(511108L, 511115L),
		new Range<long>(511208L, 511215L),
		new Range<long>(511308L, 511315L),
		new Range<long>(520008L, 520015L),
		new Range<long>(520116L, 520123L),
		new Range<long>(520124L, 520131L),
		new Range<long>(520216L, 520223L),
		new Range<long>(520224L, 520231L),
		new Range<long>(520308L, 520315L),
		new Range<long>(521108L, 521115L),
		new Range<long>(521208L, 521215L),
		new Range<long>(521308L, 521315L),
		new Range<long>(530008L, 530015L),
		new Range<long>(530116L, 530123L),
		new Range<long>(530124L, 530131L),
		new Range<long>(530216L, 530223L),
		new Range<long>(530224L, 530231L),
		new Range<long>(530308L, 530315L),
		new Range<long>(531108L, 531115L),
		new Range<long>(531208L, 531215L),
		new Range<long>(531308L, 531315L),
		new Range<long>(540008L, 540015L),
		new Range<long>(540116L, 540123L),
		new Range<long>(540124L, 540131L),
		new Range<long>(540216L, 540223L),
		new Range<long>(540224L, 540231L),
		new Range<long>(541108L, 541115L),
		new Range<long>(541208L, 541215L),
		new Range<long>(541308L, 541315L),
		new Range<long>(550008L, 550015L),
		new Range<long>(550108L, 550115L),
		new Range<long>(550116L, 550123L),
		new Range<long>(550124L, 550131L),
		new Range<long>(550216L, 550223L),
		new Range<long>(550224L, 550231L),
		new Range<long>(550308L, 550315L),
		new Range<long>(551108L, 551113L),
		new Range<long>(551208L, 551215L),
		new Range<long>(551308L, 551315L),
		new Range<long>(560008L, 560015L),
		new Range<long>(560116L, 560123L),
		new Range<long>(560124L, 560131L),
		new Range<long>(560216L, 560223L),
		new Range<long>(560224L, 560231L),
		new Range<long>(560308L, 560315L),
		new Range<long>(561108L, 561115L),
		new Range<long>(561208L, 561215L),
		new Range<long>(561308L, 561315L),
		new Range<long>(570008L, 570015L),
		new Range<long>(570116L, 570123L),
		new Range<long>(570124L, 570131L),
		new Range<long>(570216L, 570223L),
		new Range<long>(570224L, 570231L),
		new Range<long>(570308L, 570315L),
		new Range<long>(571108L, 571115L),
		new Range<long>(571208L, 571215L),
		new Range<long>(571308L, 571315L),
		new Range<long>(580008L, 580015L),
		new Range<long>(580116L, 580123L),
		new Range<long>(580124L, 580131L),
		new Range<long>(580216L, 580223L),
		new Range<long>(580224L, 580231L),
		new Range<long>(580308L, 580315L),
		new Range<long>(581108L, 581115L),
		new Range<long>(581208L, 581215L),
		new Range<long>(581308L, 581315L),
		new Range<long>(600108L, 600115L),
		new Range<long>(600208L, 600215L),
		new Range<long>(600308L, 600315L),
		new Range<long>(600408L, 600415L),
		new Range<long>(600508L, 600515L),
		new Range<long>(600608L, 600615L),
		new Range<long>(600708L, 600715L),
		new Range<long>(600808L, 600815L),
		new Range<long>(600908L, 600915L),
		new Range<long>(601008L, 601015L),
		new Range<long>(601108L, 601115L),
		new Range<long>(601208L, 601215L),
		new Range<long>(601308L, 601315L),
		new Range<long>(601408L, 601415L),
		new Range<long>(601508L, 601515L),
		new Range<long>(601608L, 601615L),
		new Range<long>(601708L, 601715L),
		new Range<long>(601808L, 601815L),
		new Range<long>(700032L, 700039L),
		new Range<long>(700040L, 700047L),
		new Range<long>(700048L, 700055L),
		new Range<long>(700056L, 700063L),
		new Range<long>(700132L, 700163L),
		new Range<long>(700232L, 700263L),
		new Range<long>(700332L, 700363L),
		new Range<long>(700432L, 700463L),
		new Range<long>(700532L, 700563L),
		new Range<long>(700632L, 700663L),
		new Range<long>(700732L, 700763L),
		new Range<long>(700832L, 700863L),
		new Range<long>(700932L, 700963L),
		new Range<long>(701032L, 701063L),
		new Range<long>(701132L, 701163L),
		new Range<long>(701232L, 701263L),
		new Range<long>(701332L, 701363L),
		new Range<long>(701432L, 701463L),
		new Range<long>(701532L, 701563L),
		new Range<long>(701632L, 701663L),
		new Range<long>(510100L, 510107L),
		new Range<long>(510108L, 510115L),
		new Range<long>(510116L, 510123L),
		new Range<long>(510124L, 510131L),
		new Range<long>(701732L, 701763L),
		new Range<long>(510300L, 510307L),
		new Range<long>(510308L, 510315L),
		new Range<long>(511100L, 511107L),
		new Range<long>(511108L, 511115L),
		new Range<long>(701832L, 701863L),
		new Range<long>(520000L, 520007L),
		new Range<long>(520008L, 520015L),
		new Range<long>(520100L, 520107L),
		new Range<long>(520108L, 520115L),
		new Range<long>(701932L, 701963L),
		new Range<long>(520216L, 520223L),
		new Range<long>(520224L, 520231L),
		new Range<long>(520300L, 520307L),
		new Range<long>(520308L, 520315L),
		new Range<long>(702032L, 702063L),
		new Range<long>(521300L, 521307L),
		new Range<long>(521308L, 521315L),
		new Range<long>(530000L, 530007L),
		new Range<long>(530008L, 530015L),
		new Range<long>(702132L, 702163L),
		new Range<long>(530200L, 530207L),
		new Range<long>(530208L, 530215L),
		new Range<long>(530216L, 530223L),
		new Range<long>(530224L, 530231L),
		new Range<long>(702232L, 702263L),
		new Range<long>(531200L, 531207L),
		new Range<long>(531208L, 531215L),
		new Range<long>(531300L, 531307L),
		new Range<long>(531308L, 531315L),
		new Range<long>(702332L, 702363L),
		new Range<long>(540116L, 540123L),
		new Range<long>(540124L, 540131L),
		new Range<long>(540200L, 540207L),
		new Range<long>(540208L, 540215L),
		new Range<long>(702432L, 702463L),
		new Range<long>(541100L, 541107L),
		new Range<long>(541108L, 541115L),
		new Range<long>(541200L, 541207L),
		new Range<long>(541208L, 541215L),
		new Range<long>(702532L, 702563L),
		new Range<long>(550100L, 550107L),
		new Range<long>(550108L, 550115L),
		new Range<long>(550116L, 550123L),
		new Range<long>(550124L, 550131L),
		new Range<long>(702632L, 702663L),
		new Range<long>(550216L, 550223L),
		new Range<long>(550224L, 550231L),
		new Range<long>(702732L, 702763L),
		new Range<long>(551200L, 551207L),
		new Range<long>(551208L, 551215L),
		new Range<long>(551300L, 551307L),
		new Range<long>(551308L, 551315L),
		new Range<long>(560000L, 560007L),
		new Range<long>(560008L, 560015L),
		new Range<long>(560100L, 560107L),
		new Range<long>(560108L, 560115L),
		new Range<long>(702832L, 702863L),
		new Range<long>(560216L, 560223L),
		new Range<long>(560224L, 560231L),
		new Range<long>(560300L, 560307L),
		new Range<long>(560308L, 560315L),
		new Range<long>(702932L, 702963L),
		new Range<long>(561300L, 561307L),
		new Range<long>(561308L, 561315L),
		new Range<long>(570000L, 570007L),
		new Range<long>(570008L, 570015L),
		new Range<long>(703032L, 703063L),
		new Range<long>(570200L, 570207L),
		new Range<long>(570208L, 570215L),
		new Range<long>(570216L, 570223L),
		new Range<long>(570224L, 570231L),
		new Range<long>(703132L, 703163L),
		new Range<long>(571200L, 571207L),
		new Range<long>(571208L, 571215L),
		new Range<long>(571300L, 571307L),
		new Range<long>(571308L, 571315L),
		new Range<long>(580008L, 580015L),
		new Range<long>(580116L, 580123L),
		new Range<long>(580124L, 580131L),
		new Range<long>(580216L, 580223L),
		new Range<long>(580224L, 580231L),
		new Range<long>(580308L, 580315L),
		new Range<long>(581108L, 581115L),
		new Range<long>(581208L, 581215L),
		new Range<long>(581308L, 581315L),
		new Range<long>(590008L, 590015L),
		new Range<long>(590116L, 590123L),
		new Range<long>(590124L, 590131L),
		new Range<long>(590216L, 590223L),
		new Range<long>(590224L, 590231L),
		new Range<long>(590308L, 590315L),
		new Range<long>(591108L, 591115L),
		new Range<long>(591208L, 591215L),
		new Range<long>(591308L, 591315L),
		new Range<long>(500008L, 500015L),
		new Range<long>(500116L, 500123L),
		new Range<long>(500124L, 500131L),
		new Range<long>(500216L, 500223L),
		new Range<long>(500224L, 500231L),
		new Range<long>(500308L, 500315L),
		new Range<long>(501108L, 501115L),
		new Range<long>(501208L, 501215L),
		new Range<long>(501308L, 501315L),
		new Range<long>(600108L, 600115L),
		new Range<long>(600208L, 600215L),
		new Range<long>(600308L, 600315L),
		new Range<long>(600408L, 600415L),
		new Range<long>(600508L, 600515L),
		new Range<long>(600608L, 600615L),
		new Range<long>(600708L, 600715L),
		new Range<long>(600808L, 600815L),
		new Range<long>(600908L, 600915L),
		new Range<long>(601008L, 601015L),
		new Range<long>(601108L, 601115L),
		new Range<long>(601208L, 601215L),
		new Range<long>(601308L, 601315L),
		new Range<long>(601408L, 601415L),
		new Range<long>(601508L, 601515L),
		new Range<long>(601608L, 601615L),
		new Range<long>(601708L, 601715L),
		new Range<long>(601808L, 601815L),
		new Range<long>(601908L, 601915L),
		new Range<long>(602008L, 602015L),
		new Range<long>(602108L, 602115L),
		new Range<long>(602208L, 602215L),
		new Range<long>(602308L, 602315L),
		new Range<long>(602408L, 602415L),
		new Range<long>(602508L, 602515L),
		new Range<long>(602608L, 602615L),
		new Range<long>(602708L, 602715L),
		new Range<long>(602808L, 602815L),
		new Range<long>(602908L, 602915L),
		new Range<long>(603008L, 603015L),
		new Range<long>(603108L, 603115L),
		new Range<long>(700032L, 700039L),
		new Range<long>(700040L, 700047L),
		new Range<long>(700048L, 700055L),
		new Range<long>(700056L, 700063L),
		new Range<long>(700132L, 700163L),
		new Range<long>(700232L, 700263L),
		new Range<long>(700332L, 700363L),
		new Range<long>(700432L, 700463L),
		new Range<long>(700532L, 700563L),
		new Range<long>(700632L, 700663L),
		new Range<long>(700732L, 700763L),
		new Range<long>(700832L, 700863L),
		new Range<long>(700932L, 700963L),
		new Range<long>(701032L, 701063L),
		new Range<long>(701132L, 701163L),
		new Range<long>(701232L, 701263L),
		new Range<long>(701332L, 701363L),
		new Range<long>(701432L, 701463L),
		new Range<long>(701532L, 701563L),
		new Range<long>(701632L, 701663L),
		new Range<long>(701732L, 701763L),
		new Range<long>(701832L, 701863L),
		new Range<long>(701932L, 701963L),
		new Range<long>(702032L, 702063L),
		new Range<long>(702132L, 702163L),
		new Range<long>(702232L, 702263L),
		new Range<long>(702332L, 702363L),
		new Range<long>(702432L, 702463L),
		new Range<long>(702532L, 702563L),
		new Range<long>(702632L, 702663L),
		new Range<long>(702732L, 702763L),
		new Range<long>(702832L, 702863L),
		new Range<long>(702932L, 702963L),
		new Range<long>(703032L, 703063L),
		new Range<long>(703132L, 703163L)
	};

	/// <summary>
	/// Set once in the constructor; CopyFrom never overwrites it, so an instance keeps its identity
	/// while its contents are refreshed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long eventId;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isActive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isAcked;

	/// <summary>
	/// UTC time at which this instance was constructed, unless CopyFrom later replaces it with the
	/// source instance's value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DateTime localTimestamp;

	/// <summary>
	/// Right after construction this is a private array snapshot. After CopyFrom it is the same
	/// reference the source instance holds, not a copy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerable<object> parameters;

	/// <summary>
	/// Compared before and after an update to decide whether StateChanged fires; the old value is
	/// read before any setter runs.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlcEventState state;

	/// <summary>
	/// Caller-owned slot; the constructor, CopyFrom and Delete never read or write it, so it
	/// survives updates.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object tag;

	/// <summary>
	/// Stored exactly as passed in; no time-zone or DateTime.Kind conversion is applied, unlike
	/// localTimestamp, which is always taken from UtcNow here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DateTime sourceTimestamp;

	/// <summary>
	/// Raised synchronously on the thread that calls Delete or CopyFrom. By the time a handler
	/// runs, State already holds the new value.
	/// </summary>
	public event EventHandler<PlcEventStateChangedEventArgs> StateChanged;

	public long EventId => eventId;

	/// <summary>
	/// Returns the same value as EventId; this class gives no separate instance numbering.
	/// </summary>
	public long InstanceId => EventId;

	public bool IsActive => isActive;

	private void SetIsActive(bool value)
	{
		isActive = value;
	}

	public bool IsAcked => isAcked;

	private void SetIsAcked(bool value)
	{
		isAcked = value;
	}

	/// <summary>
	/// Compare with SourceTimestamp: this one records when the object was built on this side, in
	/// UTC.
	/// </summary>
	public DateTime LocalTimestamp => localTimestamp;

	private void SetLocalTimestamp(DateTime value)
	{
		localTimestamp = value;
	}

	/// <summary>
	/// May be the constructor's snapshot or an array shared with another instance after CopyFrom,
	/// so callers should not cast and mutate it.
	/// </summary>
	public IEnumerable<object> Parameters => parameters;

	private void SetParameters(IEnumerable<object> value)
	{
		parameters = value;
	}

	public PlcEventState State => state;

	private void SetState(PlcEventState value)
	{
		state = value;
	}

	/// <summary>
	/// The only settable public member; nothing in this class depends on its value.
	/// </summary>
	public object Tag
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}

	public DateTime SourceTimestamp => sourceTimestamp;

	private void SetSourceTimestamp(DateTime value)
	{
		sourceTimestamp = value;
	}

	/// <summary>
	/// Linear scan that returns true at the first entry whose Contains accepts the value, and false
	/// if no entry does. For example, 510003 is tested against the first entry, 510000–510007, and
	/// the scan returns there if that entry reports a match.
	/// </summary>
	internal static bool IsInPrimaryRange(long value)
	{
		for (int i = 0; i < primaryRanges.Length; i++)
		{
			// Membership is decided entirely by Range<long>.Contains; this method adds no bound
			// handling of its own.
			if (primaryRanges[i].Contains(value))
			{
				return true;
			}
		}
		// Reached only when no entry matched, including values outside every listed span.
		return false;
	}

	/// <summary>
	/// Same scan as IsInPrimaryRange but over secondaryRanges. A true result here says nothing
	/// about the primary table.
	/// </summary>
	internal static bool IsInSecondaryRange(long value)
	{
		for (int i = 0; i < secondaryRanges.Length; i++)
		{
			if (secondaryRanges[i].Contains(value))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Order matters only for the identity field, which must be set here because it is readonly.
	/// The remaining setters are independent of each other, and no StateChanged event is raised
	/// during construction.
	/// </summary>
	private protected PlcEvent(long eventId, PlcEventState newState, bool newIsActive, bool newIsAcked, DateTime newSourceTimestamp, IEnumerable<object> newParameters)
	{
		this.eventId = eventId;
		SetState(newState);
		SetIsActive(newIsActive);
		SetIsAcked(newIsAcked);
		SetSourceTimestamp(newSourceTimestamp);
		// The local timestamp is taken at construction, not passed in, so two records built from
		// the same data carry different LocalTimestamp values.
		SetLocalTimestamp(DateTime.UtcNow);
		// ToArray copies the sequence immediately, so later changes to the caller's collection are
		// not seen and lazy sequences are evaluated once here. A null newParameters makes ToArray
		// throw ArgumentNullException, after the earlier fields have already been assigned.
		SetParameters(newParameters.ToArray());
	}

	/// <summary>
	/// Default key is the event id; derived types may override it to key records differently.
	/// </summary>
	internal virtual long GetEventKey()
	{
		return EventId;
	}

	/// <summary>
	/// Idempotent: the first call changes the state to Deleted and raises one StateChanged, and
	/// later calls do nothing.
	/// </summary>
	internal void Delete()
	{
		if (State != PlcEventState.Deleted)
		{
			// The old state is captured before SetState, so the event args carry the real
			// transition, for example Active to Deleted.
			PlcEventState state = State;
			SetState(PlcEventState.Deleted);
			PlcEventState state2 = State;
			// Handlers run after the state is stored, so reading State inside a handler already
			// returns Deleted.
			OnStateChanged(new PlcEventStateChangedEventArgs(state, state2));
		}
	}

	/// <summary>
	/// Refreshes this instance from another one while keeping eventId and Tag. State, flags,
	/// parameters and both timestamps are overwritten. StateChanged is raised at most once, and
	/// only if the state value differs.
	/// </summary>
	internal void CopyFrom(PlcEvent plcEvent)
	{
		// The argument is passed to ArgumentGuard.NotNull before any field is read or written,
		// with a parameter name fetched from StringTable.
		ArgumentGuard.NotNull(plcEvent, StringTable.GetString(-305632514), false);
		// Snapshot taken before any setter, so the comparison below sees the pre-update state.
		PlcEventState state = State;
		SetState(plcEvent.State);
		SetIsActive(plcEvent.IsActive);
		SetIsAcked(plcEvent.IsAcked);
		// Assigns the source's reference directly rather than copying it, so both instances then
		// share one parameter collection.
		SetParameters(plcEvent.Parameters);
		SetSourceTimestamp(plcEvent.SourceTimestamp);
		// The local timestamp is copied from the source rather than refreshed, so it reflects when
		// the source object was built.
		SetLocalTimestamp(plcEvent.LocalTimestamp);
		PlcEventState state2 = State;
		// If only flags, parameters or timestamps changed, no event fires; for example, an update
		// from Active to Active with IsAcked changing from false to true is silent.
		if (state != state2)
		{
			OnStateChanged(new PlcEventStateChangedEventArgs(state, state2));
		}
	}

	/// <summary>
	/// Derived types can override this to react before or instead of the handlers; calling the base
	/// implementation is what raises StateChanged.
	/// </summary>
	protected virtual void OnStateChanged(PlcEventStateChangedEventArgs e)
	{
		// The null-conditional check skips invocation when no handler is attached. An exception
		// thrown by a handler propagates to the caller of Delete or CopyFrom after the state has
		// already changed.
		StateChanged?.Invoke(this, e);
	}
}
