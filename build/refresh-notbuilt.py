#!/usr/bin/env python3
# Recomputes a project's NotBuilt.props: tries every first-commit file of the project, leaves out
# those that fail to compile, and repeats until the rest builds. Run from the root:
#   build/refresh-notbuilt.py Model [Hotfix]
# A file that was built before and fails now is named at the end.
import os, re, subprocess, sys

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
ERR = re.compile(r"^(.*?)\((\d+),(\d+)\): error (\w+): (.*?) \[")

def props(proj):
    return os.path.join(root, proj, "NotBuilt.props")

def read(proj):
    with open(props(proj)) as f:
        return set(re.findall(r'Remove="\.\./([^"]+)"', f.read()))

def write(proj, files):
    with open(props(proj), "w") as f:
        f.write("<Project>\n  <ItemGroup>\n")
        for p in sorted(files):
            f.write(f'    <Compile Remove="../{p}" />\n')
        f.write("  </ItemGroup>\n</Project>\n")

def build(proj):
    r = subprocess.run(["dotnet", "build", os.path.join(root, proj), "-nologo", "-v", "q",
                        "-clp:NoSummary"],
                       capture_output=True, text=True)
    bad, other = set(), []
    for line in r.stdout.splitlines():
        m = ERR.match(line.strip())
        if m:
            path = os.path.relpath(m.group(1), root)
            bad.add(path)
        elif ": error " in line:
            other.append(line)
    return r.returncode, bad, other

def main():
    for proj in sys.argv[1:]:
        before = read(proj)
        keep_out = set()
        write(proj, keep_out)
        rounds = 0
        while True:
            rc, bad, other = build(proj)
            rounds += 1
            if other:
                print("\n".join(other)); sys.exit(1)
            if rc == 0 and not bad:
                break
            if not bad:
                print(f"{proj}: build failed without file errors"); sys.exit(1)
            keep_out |= bad
            write(proj, keep_out)
            print(f"{proj} round {rounds}: {len(bad)} more files out, {len(keep_out)} in all", flush=True)
        newly_out = keep_out - before
        print(f"{proj}: {len(before)} -> {len(keep_out)} files left out")
        if newly_out and before:
            print("now failing, built before:\n  " + "\n  ".join(sorted(newly_out)))

if __name__ == "__main__":
    main()
