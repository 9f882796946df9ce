/* Stand-in for the Windows CryptoAPI library advapi32.dll that MD5Encryptor (003_PnConfigLib)
 * calls: only its six entry points (CryptAcquireContext, CryptCreateHash, CryptHashData,
 * CryptGetHashParam, CryptDestroyHash, CryptReleaseContext), with the argument layouts of its
 * DllImport declarations, and only the MD5 hash (CALG_MD5) and its value (HP_HASHVAL). The hashing
 * is handed on to the machine's OpenSSL (libcrypto.so.3, loaded at run time, so no headers are
 * needed). A too small buffer fails with ERROR_MORE_DATA (234) in errno, which .NET reads as the
 * last error. The build of 003 compiles this with cc and puts it beside the assemblies under the
 * name DllImport probes on Linux (advapi32.dll.so). */
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>

enum { CALG_MD5 = 0x8003, HP_HASHVAL = 2, MD5_LEN = 16, ERROR_MORE_DATA = 234, NTE_BAD_ALGID = 0x80090008 };

typedef struct { void *ctx; int done; unsigned char value[MD5_LEN]; } hash;

static void *(*md_ctx_new)(void);
static void (*md_ctx_free)(void *);
static const void *(*md5)(void);
static int (*digest_init)(void *, const void *, void *);
static int (*digest_update)(void *, const void *, size_t);
static int (*digest_final)(void *, unsigned char *, unsigned int *);

static int load_crypto(void)
{
  static void *lib;
  if (lib)
    return 1;
  void *l = dlopen("libcrypto.so.3", RTLD_NOW);
  if (!l)
    l = dlopen("libcrypto.so", RTLD_NOW);
  if (!l)
    return 0;
  md_ctx_new = (void *(*)(void))dlsym(l, "EVP_MD_CTX_new");
  md_ctx_free = (void (*)(void *))dlsym(l, "EVP_MD_CTX_free");
  md5 = (const void *(*)(void))dlsym(l, "EVP_md5");
  digest_init = (int (*)(void *, const void *, void *))dlsym(l, "EVP_DigestInit_ex");
  digest_update = (int (*)(void *, const void *, size_t))dlsym(l, "EVP_DigestUpdate");
  digest_final = (int (*)(void *, unsigned char *, unsigned int *))dlsym(l, "EVP_DigestFinal_ex");
  if (!md_ctx_new || !md_ctx_free || !md5 || !digest_init || !digest_update || !digest_final)
    return 0;
  lib = l;
  return 1;
}

/* The provider handle carries nothing: any non-zero value will do. */
int CryptAcquireContext(intptr_t *csp, const char *container, const char *provider, uint32_t provType, uint32_t flags)
{
  (void)container; (void)provider; (void)provType; (void)flags;
  if (!csp || !load_crypto())
    return 0;
  *csp = 1;
  return 1;
}

int CryptReleaseContext(intptr_t csp, uint32_t flags)
{
  (void)flags;
  return csp != 0;
}

int CryptCreateHash(intptr_t csp, uint32_t algId, intptr_t key, uint32_t flags, intptr_t *out)
{
  (void)key; (void)flags;
  if (!csp || !out)
    return 0;
  if (algId != CALG_MD5) {
    errno = (int)NTE_BAD_ALGID;
    return 0;
  }
  hash *h = calloc(1, sizeof *h);
  if (!h || !(h->ctx = md_ctx_new()) || !digest_init(h->ctx, md5(), NULL)) {
    if (h && h->ctx)
      md_ctx_free(h->ctx);
    free(h);
    return 0;
  }
  *out = (intptr_t)h;
  return 1;
}

int CryptHashData(intptr_t handle, const unsigned char *data, int32_t len, uint32_t flags)
{
  hash *h = (hash *)handle;
  (void)flags;
  if (!h || h->done || len < 0)
    return 0;
  return digest_update(h->ctx, data, (size_t)len) == 1;
}

/* The first read of the value ends the hash: no more data may be added after it. */
int CryptGetHashParam(intptr_t handle, uint32_t param, unsigned char *data, uint32_t *len, uint32_t flags)
{
  hash *h = (hash *)handle;
  unsigned int n = MD5_LEN;
  (void)flags;
  if (!h || !len || param != HP_HASHVAL)
    return 0;
  if (!h->done) {
    if (digest_final(h->ctx, h->value, &n) != 1)
      return 0;
    h->done = 1;
  }
  if (data && *len < MD5_LEN) {
    *len = MD5_LEN;
    errno = ERROR_MORE_DATA;
    return 0;
  }
  *len = MD5_LEN;
  for (int i = 0; data && i < MD5_LEN; i++)
    data[i] = h->value[i];
  return 1;
}

int CryptDestroyHash(intptr_t handle)
{
  hash *h = (hash *)handle;
  if (!h)
    return 0;
  md_ctx_free(h->ctx);
  free(h);
  return 1;
}
