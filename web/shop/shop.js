/* 调用商城 ajax.ashx：成功时转到 next(为空则刷新)，失败时提示 */
function shop(query, next) {
    var x = new XMLHttpRequest();
    x.open('POST', '/shop/ajax.ashx', false);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.send(query);
    var r = JSON.parse(x.responseText);
    if (!r.success) { alert(r.error); return false; }
    location.href = next || location.href;
    return false;
}
