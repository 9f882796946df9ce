/* Stand-in for the native PROFINET scheduler PnPlanner.dll that SyncDomainBusinessLogic
 * (003_PnConfigLib) calls: its two entry points, schedulePNData and Cleanup. It reads the input
 * that PnPlannerInputWriter writes (PnPlannerInput: Globals, Switches, Topology, Messages) and
 * plans real-time frames (RT, frame classes 1 and 2) only: each message gets a frame id, the send
 * clock factor of the domain, a reduction ratio from those the message allows (the smallest one
 * when its update time is automatic, else the one it asks for), and the phase within that ratio
 * where the load of the cycles it is sent in is lowest. The answer is an output XML and an error
 * XML in the formats PnPlannerOutputReader reads. Isochronous real-time (IRT, frame class 3) is
 * not planned: such a message gets an error entry saying so. The buffers it hands out stay valid
 * until Cleanup. The build of 003 compiles this with cc and puts it beside the assemblies under the
 * name DllImport probes on Linux (PnPlanner.dll.so). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { MAX_ATTRS = 48, MAX_RR = 16384, MIN_DATA = 40, FRAME_OVERHEAD = 38 };
enum { RT_CLASS1_FIRST_ID = 0xC000, RT_CLASS2_FIRST_ID = 0x8000, IRT_CLASS = 3 };

typedef struct { char name[64]; int n; char key[MAX_ATTRS][64]; char *val[MAX_ATTRS]; } tag;
typedef struct { char *s; size_t len, cap; } text;

static char *out_xml, *err_xml;

static void put(text *t, const char *s)
{
  size_t n = strlen(s);
  if (t->len + n + 1 > t->cap) {
    t->cap = (t->len + n + 1) * 2;
    t->s = realloc(t->s, t->cap);
  }
  memcpy(t->s + t->len, s, n + 1);
  t->len += n;
}

static void putf(text *t, const char *fmt, long a)
{
  char b[128];
  snprintf(b, sizeof b, fmt, a);
  put(t, b);
}

/* An attribute value as XML text wants it escaped (names come back in the output). */
static void put_escaped(text *t, const char *s)
{
  for (char c[2] = { 0, 0 }; (c[0] = *s); s++)
    put(t, c[0] == '&' ? "&amp;" : c[0] == '<' ? "&lt;" : c[0] == '>' ? "&gt;" : c[0] == '"' ? "&quot;" : c);
}

static void unescape(char *s)
{
  static const char *ent[][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" } };
  char *w = s;
  while (*s) {
    size_t i = 0;
    for (; i < 5 && strncmp(s, ent[i][0], strlen(ent[i][0])) != 0; i++)
      ;
    if (i < 5) {
      *w++ = ent[i][1][0];
      s += strlen(ent[i][0]);
    } else
      *w++ = *s++;
  }
  *w = 0;
}

/* Reads the next element start tag from *p into t (its values point into the buffer, which is
 * changed in place); skips end tags, comments and the declaration. Returns 0 at the end. */
static int next_tag(char **p, tag *t)
{
  char *s = *p;
  while ((s = strchr(s, '<'))) {
    s++;
    if (*s == '/' || *s == '?' || *s == '!') {
      s = strchr(s, '>');
      if (!s)
        return 0;
      continue;
    }
    size_t n = strcspn(s, " \t\r\n/>");
    snprintf(t->name, sizeof t->name, "%.*s", (int)n, s);
    s += n;
    t->n = 0;
    for (;;) {
      s += strspn(s, " \t\r\n");
      if (*s == '/' || *s == '>' || !*s)
        break;
      n = strcspn(s, " \t\r\n=");
      char *eq = strchr(s, '='), *q1 = eq ? strpbrk(eq, "\"'") : NULL, *q2 = q1 ? strchr(q1 + 1, *q1) : NULL;
      if (!q2)
        return 0;
      if (t->n < MAX_ATTRS) {
        snprintf(t->key[t->n], sizeof t->key[0], "%.*s", (int)n, s);
        *q2 = 0;
        t->val[t->n] = q1 + 1;
        unescape(t->val[t->n]);
        t->n++;
      }
      s = q2 + 1;
    }
    *p = s;
    return 1;
  }
  return 0;
}

static const char *attr(const tag *t, const char *key, const char *def)
{
  for (int i = 0; i < t->n; i++)
    if (strcmp(t->key[i], key) == 0)
      return t->val[i];
  return def;
}

static long num(const tag *t, const char *key, long def)
{
  const char *v = attr(t, key, NULL);
  return v && *v ? strtol(v, NULL, 10) : def;
}

typedef struct { long rr[64]; int n; } ratios;

static ratios parse_ratios(const char *s)
{
  ratios r = { .n = 0 };
  char *end;
  for (long v; s && r.n < 64 && (v = strtol(s, &end, 10), end != s); s = end)
    if (v > 0 && v <= MAX_RR)
      r.rr[r.n++] = v;
  return r;
}

static void log_entry(text *err, int *no, const char *message, long frameId, long stationNo)
{
  putf(err, "<Log><No>%ld</No><Type>Error</Type><Message>", ++*no);
  put_escaped(err, message);
  putf(err, "</Message><AdditionalInfo FrameID=\"%ld\"", frameId);
  putf(err, " StationNo=\"%ld\" SlotNo=\"0\" SubSlotNo=\"0\" AddInfo=\"0\" /></Log>", stationNo);
}

/* The cycles of the hyper period a frame with reduction ratio rr in phase p is sent in are
 * p-1, p-1+rr, ...; its load is the highest byte count among them. */
static long phase_load(const long *load, long period, long rr, long phase)
{
  long max = 0;
  for (long c = phase - 1; c < period; c += rr)
    if (load[c] > max)
      max = load[c];
  return max;
}

static char *hand_out(text *t)
{
  return t->s ? t->s : strdup("");
}

/* A writable copy of the input, as a string. */
static char *copy_input(const char *input, int inputLen)
{
  size_t n = inputLen > 0 ? (size_t)inputLen : 0;
  char *doc = malloc(n + 1);
  memcpy(doc, input, n);
  doc[n] = 0;
  return doc;
}

int schedulePNData(const char *input, int inputLen, char **outputXml, uint32_t *outputLen, char **errorXml, uint32_t *errorLen)
{
  text out = { 0 }, err = { 0 };
  int errors = 0;
  char *doc = copy_input(input, inputLen), *p = doc;

  /* First pass: the send clock and the longest reduction ratio (the hyper period). */
  long sendClockFactor = 32, byteLength = 80, period = 1, rtFrameId = RT_CLASS1_FIRST_ID, rt2FrameId = RT_CLASS2_FIRST_ID;
  int messages = 0;
  tag t;
  while (next_tag(&p, &t)) {
    if (strcmp(t.name, "Globals") == 0) {
      sendClockFactor = num(&t, "SendClockFactor", sendClockFactor);
      byteLength = num(&t, "ByteLengthFactor", byteLength);
    } else if (strcmp(t.name, "Message") == 0) {
      ratios r = parse_ratios(attr(&t, "Reductions", ""));
      for (int i = 0; i < r.n; i++)
        if (r.rr[i] > period)
          period = r.rr[i];
      messages++;
    }
  }
  free(doc);
  p = doc = copy_input(input, inputLen);

  long *load = calloc((size_t)period, sizeof *load);
  put(&err, "<?xml version=\"1.0\" encoding=\"utf-8\"?><PnPlannerLog>");
  text frames = { 0 };
  put(&frames, "<Frames>");
  while (next_tag(&p, &t)) {
    if (strcmp(t.name, "Message") != 0)
      continue;
    long msgId = num(&t, "MsgId", 0), stationNo = num(&t, "StationNo", 0), length = num(&t, "Length", 0);
    long frameClass = num(&t, "FrameClass", 1), mode = num(&t, "UpdateTimeMode", 0), wanted = num(&t, "Reduction", 1);
    const char *allowed = attr(&t, "Reductions", "");
    ratios r = parse_ratios(allowed);
    char message[256];
    if (frameClass == IRT_CLASS) {
      log_entry(&err, &errors, "Error: isochronous real-time (IRT) scheduling is not supported by this planner", msgId, stationNo);
      continue;
    }
    long rr = 0;
    for (int i = 0; i < r.n; i++)
      if (mode == 0 ? (rr == 0 || r.rr[i] < rr) : r.rr[i] == wanted)
        rr = r.rr[i];
    if (rr == 0) {
      snprintf(message, sizeof message, "Error: no allowed reduction ratio for the frame (asked for %ld)", wanted);
      log_entry(&err, &errors, message, msgId, stationNo);
      continue;
    }
    long phase = 1, best = -1, fixed = num(&t, "FixedPhaseNumber", 0);
    for (long ph = 1; ph <= rr; ph++) {
      long l = phase_load(load, period, rr, ph);
      if (fixed > 0 ? ph == fixed : (best < 0 || l < best))
        best = l, phase = ph;
    }
    long data = length < MIN_DATA ? MIN_DATA : length, bytes = data + FRAME_OVERHEAD;
    for (long c = phase - 1; c < period; c += rr)
      load[c] += bytes;
    long frameId = frameClass == 2 ? rt2FrameId++ : rtFrameId++;
    putf(&frames, "<Frame FrameId=\"%ld\"", frameId);
    putf(&frames, " InputMsgId=\"%ld\" RedundantFrameId=\"0\"", msgId);
    putf(&frames, " ControllerLocalReductionRatio=\"%ld\"", rr);
    putf(&frames, " DeviceLocalReductionRatio=\"%ld\"", rr);
    putf(&frames, " ControllerLocalPhase=\"%ld\"", phase);
    putf(&frames, " DeviceLocalPhase=\"%ld\"", phase);
    putf(&frames, " Length=\"%ld\"", data);
    putf(&frames, " Padding=\"%ld\" PossibleReductionRatios=\"", data - length);
    for (int i = 0; i < r.n; i++)
      putf(&frames, i ? " %ld" : "%ld", r.rr[i]);
    putf(&frames, "\" SendclockFactor=\"%ld\" />", sendClockFactor);
  }
  put(&frames, "</Frames>");
  put(&err, "</PnPlannerLog>");

  if (!errors) {
    /* The RT bandwidth: the busiest cycle's bytes on the wire, in ns. */
    long busiest = 0;
    for (long c = 0; c < period; c++)
      if (load[c] > busiest)
        busiest = load[c];
    put(&out, "<?xml version=\"1.0\" encoding=\"utf-8\"?><PnPlannerOutput><Controllers>");
    free(doc);
    p = doc = copy_input(input, inputLen);
    while (next_tag(&p, &t)) {
      if (strcmp(t.name, "Switch") != 0 || strcmp(attr(&t, "IOController", "false"), "true") != 0)
        continue;
      put(&out, "<Controller ControllerName=\"");
      put_escaped(&out, attr(&t, "Name", ""));
      putf(&out, "\" SendclockFactor=\"%ld\"", sendClockFactor);
      putf(&out, " RTBandwidth=\"%ld\" PossibleSendclockFactors=\"", busiest * byteLength);
      put_escaped(&out, attr(&t, "SupportedSendClockFactors12", ""));
      put(&out, "\" />");
    }
    put(&out, "</Controllers>");
    if (messages)
      put(&out, frames.s);
    /* The fingerprint of the planned output: a 128-bit FNV-1a hash of the frames, in hex. */
    uint64_t h1 = 14695981039346656037ull, h2 = 0x6C62272E07BB0142ull;
    for (const char *c = frames.s; *c; c++)
      h1 = (h1 ^ (unsigned char)*c) * 1099511628211ull, h2 = (h2 ^ (unsigned char)*c) * 1099511628211ull;
    char fp[128];
    snprintf(fp, sizeof fp, "<OutputFingerprint Value=\"%016llX%016llX\" /></PnPlannerOutput>", (unsigned long long)h1, (unsigned long long)h2);
    put(&out, fp);
  }
  free(frames.s);
  free(load);
  free(doc);
  free(out_xml);
  free(err_xml);
  out_xml = hand_out(&out);
  err_xml = hand_out(&err);
  *outputXml = out_xml;
  *outputLen = (uint32_t)strlen(out_xml);
  *errorXml = err_xml;
  *errorLen = (uint32_t)strlen(err_xml);
  return errors ? 1 : 0;
}

int Cleanup(void)
{
  free(out_xml);
  free(err_xml);
  out_xml = err_xml = NULL;
  return 0;
}
